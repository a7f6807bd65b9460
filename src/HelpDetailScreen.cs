/*
 * Opens the help detail page for one small category. Show builds an asset-bundle path when the
 * category has an image, then runs a loading command that waits for that texture, and only then
 * adds the screen. The screen's creation callback hands the same path to SetUp. SetUp calls
 * ChangeState on the category, shows the description, and either hides the image widget or sizes
 * it to the texture.
 */
using UnityEngine;

public class HelpDetailScreen : UISceneNode {
	DataModel.IHelpSmallCategory smallCategory;

	[SerializeField]
	UILabel descriptionLabel;

	[SerializeField]
	UITexture descriptionImage;


	/// <summary>
	/// With a mapped main title "X" and a category title "Y", the name reads "X-Y-".
	/// </summary>
	public override string Name { get{
			string value = Model.Instance.D.UIDicMapping.Get("HELP_HELP_MAIN_TITLE");
			return string.Format("{0}-{1}-", value, smallCategory.Title);
		} }
	public override UISceneAttributes Attributes {
		get{ return UISceneAttributes.ButtonClose | UISceneAttributes.ResourcesUI | UISceneAttributes.WeakFrame | UISceneAttributes.WeakHeader; }
	}

	void SetUp(DataModel.IHelpSmallCategory smallCategory ,string imagePath)
	{
		this.smallCategory = smallCategory;
		// ChangeState runs every time a detail page is set up, before anything is displayed.
		this.smallCategory.ChangeState();

		this.descriptionLabel.text = smallCategory.Description;
		if(string.IsNullOrEmpty(imagePath))
		{
			// With no image, the texture is cleared and the widget hidden, so no texture from an
			// earlier setup stays visible.
			this.descriptionImage.mainTexture = null;
			this.descriptionImage.gameObject.SetActive(false);
			return;
		}

		Texture2D texture = LoadTextureHelper.Get(imagePath, Daughters.CategoryEnum.Help);
		this.descriptionImage.gameObject.SetActive(true);
		this.descriptionImage.mainTexture = texture;
		this.descriptionImage.UpdateAnchors();
		// The size is set after UpdateAnchors, so the widget ends at the texture's pixel width and
		// height.
		this.descriptionImage.width =  texture.width;
		this.descriptionImage.height = texture.height;
	}

	public static void Show(DataModel.IHelpSmallCategory smallCategory )
	{
		string path = null;
		if(!string.IsNullOrEmpty(smallCategory.Image))
		{
			path = DMUtility.AssetBundlePathOf("ui-helpimages.unity3d", smallCategory.Image);
		}

		var command = new HelpDetailImageLoadingCommand(path);
		UISceneManager.Instance.ProcessLoadingIndicatorCommand(
			command,
			()=>{
			UISceneManager.Instance.AddScreen( "Prefabs/Help/HelpDetail", new TransitionBottom(), Daughters.CategoryEnum.Help, (GameObject go)=>{
				go.GetComponent<HelpDetailScreen>().SetUp(smallCategory, path);
			});
		}
		,true);
	}

	/// <summary>
	/// isDone compares finished loads with started loads. Both start at 0, so with no path or an
	/// already held image the command is done at once. Otherwise required becomes 1 and the load
	/// callback raises count to 1.
	/// </summary>
	public class HelpDetailImageLoadingCommand : ILoadingIndicatorCommand
	{
		int count = 0;
		int required = 0;

		string imagePath;
		public HelpDetailImageLoadingCommand( string imagePath )
		{
			this.imagePath = imagePath;
		}

		public bool isDone{ get { return this.required == this.count; } }
		public void Process()
		{
			if( string.IsNullOrEmpty( imagePath ) ) return;
			// A true result means the resource is already held, so no load is started and nothing
			// is waited for.
			if(!ResourceManager.ReserveIfContains( imagePath ))
			{
				required++;
				LoadTextureHelper.Load( imagePath, ()=>{ count++;} );
			}
		}
	}
}
