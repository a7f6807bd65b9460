using UnityEngine;

/// <summary>
/// A sample data source for a UIJITContent list: len numbered cells, counted from headCellBib,
/// made from one prefab. The list is given this source when the holder wakes.
/// </summary>
public class UIJITContentProtocolHolderSample : MonoBehaviour
{
    [SerializeField]
    private UIJITContent jitContent;

    [SerializeField]
    private GameObject cellPrefab;

    public int len;

    // The number shown by the first cell.
    public int headCellBib;

    private void Awake()
    {
        jitContent.proto = new SampleProtocol(this);
    }

    private class SampleProtocol : JITContentProtocol
    {
        private readonly UIJITContentProtocolHolderSample holder;

        public SampleProtocol(UIJITContentProtocolHolderSample holder)
        {
            this.holder = holder;
        }

        public override int Len
        {
            get { return holder.len; }
        }

        public override UIWidget CellAt(int index)
        {
            GameObject cell = NGUITools.AddChild(holder.jitContent.gameObject, holder.cellPrefab);
            UILabel label = cell.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = (holder.headCellBib + index).ToString();
            }
            return cell.GetComponent<UIWidget>();
        }

        public override void Retire(UIWidget cell)
        {
            Destroy(cell.gameObject);
        }
    }
}
