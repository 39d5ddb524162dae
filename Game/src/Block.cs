/*
 * Keeps a block's map cell index, whether it is a map block, and its parent. It lets the block
 * clear its own cell in a MapData grid and can launch it into a physics fall, with an optional
 * effect object switched on or off.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private bool isMapBlock = false;
    //맵에서 어떠한 블럭인지 정한다)
    [SerializeField]
    private Vector2 MapIndex = new Vector2();
    //맵블럭 위치 인덱스
    ParentObject parentObject;
    //부모님 정보

    public bool IsMapBlock { get { return isMapBlock; } }

    [SerializeField]
    GameObject effect;
    public Vector2 GetMapIndex()
    {
        return MapIndex;
    }
    public void SetMapIndex(int x, int y)
    {
        MapIndex = new Vector2(x, y);
    }
    public ParentObject GetParent()
    {
        return parentObject;
    }
    public void Init(bool MapBlock = false, ParentObject parent = null)
    {
        isMapBlock = MapBlock;
        parentObject = parent;

        
    }
    public void OutMapData(MapData mapdata)
    {
        // The cell is cleared using the current index before that index is reset, so swapping
        // these two lines would clear the wrong cell; the float components are truncated to int.
        mapdata.SetMapBlock((int)MapIndex.x, (int)MapIndex.y, null);
        MapIndex.Set(-1, -1);

    }
    public void On_ClearAnimation()
    {
        Rigidbody rb = this.GetComponent<Rigidbody>();

        rb.isKinematic = false;
        rb.useGravity = true;
        // Random.Range(0, 2) on ints gives 0 or 1, so x and y are each +1500 or -1500.
        rb.AddForce((Random.Range(0, 2) != 0 ? 1500 : -1500), (Random.Range(0, 2) != 0 ? 1500 : -1500), 0);
    }

    public void SetEffect(GameObject m_effect)
    {
        effect = m_effect;
    }
    public void SetEffect( bool state)
    {
        if(effect != null)
          effect.SetActive(state);
    }
}
