/*
 * Records which numbered block material BlockCreator assigned to this block.
 */
using UnityEngine;

public class BlockControll : MonoBehaviour
{
    public int use_material;
}
