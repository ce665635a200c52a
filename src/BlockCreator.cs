/*
 * Builds a rectangular block from grid coordinates and puts zombies on its top. CreateBlockArea
 * instantiates the block under WorldControll's parent and registers it in WorldControll's list. It
 * then positions and scales the block, takes the lowest free of nine material slots, and spawns
 * zombies at random x on the upper surface with a random facing. GetPosition converts grid
 * coordinates to world space using the screen aspect taken at the start of each call, and
 * last_zombie keeps the most recently spawned zombie.
 */
using UnityEngine;

public class BlockCreator : MonoBehaviour
{
    public static BlockCreator instance;

    private float aspect;

    public GameObject zombie_prefab;
    public GameObject block_prefab;

    [HideInInspector]
    public GameObject last_zombie;

    [HideInInspector]
    public bool[] material_free = new bool[9];

    void Awake()
    {
        instance = this;

        for (int i = 0; i < material_free.Length; i++)
            material_free[i] = true;
    }

    public Transform CreateBlockArea(int pos_x, int pos_y, int size_x, int size_y, int zombies_count)
    {
        aspect = (float)Screen.width / Screen.height;

        GameObject block = Instantiate(block_prefab);
        block.name = "Block";

        block.transform.SetParent(WorldControll.instance.blocks_parent, true);
        WorldControll.instance.blocks.Add(block.GetComponent<BlockControll>());

        // The centre is the average of the first and last cells. For pos_x 2 and size_x 3 the
        // cells span 2 to 4, so x is 3 before GetPosition shifts it.
        block.transform.position = GetPosition((new Vector3(pos_x, pos_y, 0) + new Vector3(pos_x + size_x - 1, pos_y + size_y - 1, 0)) / 2f);
        block.transform.localScale = new Vector3(size_x, size_y, 1);

        int use_material = 9;
        for (int i = 0; i < material_free.Length; i++)
        {
            if (material_free[i])
            {
                use_material = i;
                break;
            }
        }
        material_free[use_material] = false;

        block.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/BlockMaterial" + use_material);
        block.GetComponent<MeshRenderer>().material.mainTextureScale = new Vector2(size_x, size_y);
        block.GetComponent<BlockControll>().use_material = use_material;

        // A zombie may stand anywhere its whole collider fits on the block: within the block's
        // half-width minus the zombie's half-width on either side of the centre. The y value puts
        // the zombie's bottom on the block's top.
        float min_pos_x = block.transform.position.x - (block.GetComponent<BoxCollider2D>().bounds.extents.x - zombie_prefab.GetComponent<BoxCollider2D>().bounds.extents.x);
        float max_pos_x = block.transform.position.x + (block.GetComponent<BoxCollider2D>().bounds.extents.x - zombie_prefab.GetComponent<BoxCollider2D>().bounds.extents.x);
        float zombie_pos_y = block.transform.position.y + block.GetComponent<BoxCollider2D>().bounds.extents.y + zombie_prefab.GetComponent<BoxCollider2D>().bounds.extents.y;

        for (int i = 0; i < zombies_count; i++)
        {
            Vector3 zombie_pos = new Vector3(Random.Range(min_pos_x, max_pos_x), zombie_pos_y, 0);
            int dir = Random.Range(0, 2);

            GameObject zombie = Instantiate(zombie_prefab);
            zombie.transform.position = zombie_pos;
            zombie.GetComponent<ZombieControll>().min_x = min_pos_x;
            zombie.GetComponent<ZombieControll>().max_x = max_pos_x;
            if (dir == 0)
                zombie.GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Left;
            else
                zombie.GetComponent<BodyControll>().move_dir = BodyControll.MoveDirection.Right;

            last_zombie = zombie;
        }

        return block.transform;
    }

    Vector3 GetPosition(Vector3 block_pos)
    {
        // Grid x 0 maps to half a unit right of -10 times aspect, and grid y 0 maps to -9.5. For
        // example, with aspect 16/9 (about 1.78), grid x 0 becomes about -17.28.
        block_pos.x = -10f * aspect + 0.5f + block_pos.x;
        block_pos.y = -9.5f + block_pos.y;
        block_pos.z = 0;
        return block_pos;
    }
}
