/*
 * Prepares the opening scene: Awake makes sure the resource manager exists, then Start loads the
 * common and opening atlas materials, runs the base controller setup and swaps the loading view
 * for the opening UI.
 */
using UnityEngine;

public class OpeningCtrl : BaseCtrl
{
    [SerializeField]
    GameObject loading;

	public GameObject openingUI;
    
    void Awake()
    {
        ResourceManager.EnsureCreation();
    }

	void Start () {      
        AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(Daughters.CategoryEnum.Common);
        AtlasManager.ReplaceAtlasTextureService.Instance.LoadMaterials(Daughters.CategoryEnum.Opening);

        //ここで、DataModelの準備が必要
        AwakeCtrl();


        // ローディング画面と最初の画面を入れ替え
        loading.SetActive(false);
        openingUI.SetActive(true);
    }
}
