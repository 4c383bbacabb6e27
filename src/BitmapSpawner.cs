/*
 * Reads two textures loaded from Resources, a spawn mask and a height map, pixel by pixel and
 * turns their colors into scene content. Init must run before either pass, since it caches both
 * pixel arrays, the holder transform, the tree prefab and the ObjManager on the main camera. Start
 * runs Init and then ProcessImage, which classifies mask colors and works out a height per pixel.
 * SpawnTrees drives the other pass, which marks water cells in the manager's grid and instantiates
 * randomly scaled, offset trees under the holder. Both passes read the two pixel arrays with the
 * same index, so the height map needs at least as many pixels as the mask.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BitmapSpawner : MonoBehaviour
{


    private Transform _parentObj;
    private float _yMin;
    private float _yMax;
    private GameObject _treeObj;
    private float _yBetween;

    private Texture2D _spawnBitmap;
    private Texture2D _heightMap;

    private Color32[] _spawnColors;
    private Color32[] _heightColors;

    private ObjManager _theObjMan;

    public float randomOffset = 0.5f;

    public float minScale = 0.8f;
    public float maxScale = 1.2f;

    [Range(0, 100)]
    public float spawnChance = 50;

    public float randomAngle = 5f;
    // Use this for initialization
    void Start()
    {
        Init();
        ProcessImage();
    }

    public void Init()
    {
        _parentObj = GameObject.Find("HolderObj").transform;
        _spawnBitmap = Resources.Load("TreeMaskWithPeople") as Texture2D;
        _heightMap = Resources.Load("HeightMap") as Texture2D;
        _treeObj = Resources.Load("Tree") as GameObject;

        _theObjMan = Camera.main.GetComponent<ObjManager>();

        // The manager is initialised only while its treeObjs is still null, so calling Init again
        // leaves an already set up manager alone.
        if (_theObjMan.treeObjs == null)
        {
            _theObjMan.Init();
        }
        _spawnColors = _spawnBitmap.GetPixels32();
        _heightColors = _heightMap.GetPixels32();

        _yMin = -10f;
        _yMax = 10f;
        // The height range is 20 world units: a height red value of 0 maps to y -10 and 255 maps
        // to y 10.
        _yBetween = Mathf.Abs(_yMin - _yMax);
    }

    public void SpawnTrees()
    {
        ProcessImageTrees();
    }

    private void ProcessImageTrees()
    {
        Vector3 v3Offset = new Vector3(0, 0, 0);
        for (int x = 0; x < _spawnBitmap.width; ++x)
        {
            for (int z = 0; z < _spawnBitmap.height; ++z)
            {
                Vector3 v3Origin = new Vector3(v3Offset.x + x, 0, v3Offset.z + z);
                {
                    // GetPixels32 returns rows from bottom to top, so pixel (x, z) sits at x +
                    // width * z; on a 256-wide mask, pixel (3, 2) is at index 515.
                    int i = (x + _spawnBitmap.width * z);
                    // A red value under 50 in the height map marks water, whatever the mask says or
                    // the roll gives.
                    if (_heightColors[i].r < 50)
                    {
                        _theObjMan.allObjs[i] = new Water();
                    }
                    // The roll does not depend on the water test above, so a water cell can still
                    // get a tree when its mask color allows it.
                    if (chance(spawnChance))
                    {
                        PlaceTrees(v3Origin, _spawnColors[i], _heightColors[i]);
                    }

                }
            }
        }
    }

    private void ProcessImage()
    {
        Vector3 v3Offset = new Vector3(0, 0, 0);
        for (int x = 0; x < _spawnBitmap.width; ++x)
        {
            for (int z = 0; z < _spawnBitmap.height; ++z)
            {
                Vector3 v3Origin = new Vector3(v3Offset.x + x, 0, v3Offset.z + z);
                {
                    int i = (x + _spawnBitmap.width * z);
                    PlaceObj(v3Origin, _spawnColors[i], _heightColors[i], i);
                }
            }
        }
    }

    private void PlaceTrees(Vector3 v3Pos, Color32 spawnColor, Color32 heightColor)
    {
        if (spawnColor.r == 0 && spawnColor.g == 0 && spawnColor.b == 0)
        {
            //black just means null
            return;
        }
        if (spawnColor.r == 255 && spawnColor.g == 255 && spawnColor.b == 255)
        {
            //white means dont place tree
            return;
        }

        // Only the red channel sets height: a red value of 128 gives -10 + 20 * 128 / 255, about
        // 0.04.
        v3Pos.y = _yMin + (_yBetween * (heightColor.r / 255f));

        // A single offset is added to both x and z, so trees shift only along the diagonal, by at
        // most randomOffset on each axis.
        float offset = Random.Range(-randomOffset, randomOffset);
        float randScale = Random.Range(minScale, maxScale);

        Vector3 v3NewPos = new Vector3(v3Pos.x + offset, v3Pos.y, v3Pos.z + offset);

        GameObject goTree = Instantiate(_treeObj, v3NewPos, Quaternion.identity);
        goTree.transform.localScale = new Vector3(randScale, randScale, randScale);
        goTree.transform.parent = _parentObj;
    }

    private void PlaceObj(Vector3 v3Pos, Color32 spawnColor, Color32 heightColor, int gridIndex)
    {
        if (spawnColor.r == 0 && spawnColor.g == 0 && spawnColor.b == 0)
        {
            return;
        }
        
        // Only this exact grey is skipped; near-grey values fall through.
        if (spawnColor.r == 56 && spawnColor.g == 56 && spawnColor.b == 56)
        {
            //Dark grey means dont change anything - not walkable
            return;
        }
        if (spawnColor.r == 255 && spawnColor.g == 255 && spawnColor.b == 255)
        {
            //Target, dont do anything
            return;
        }

        v3Pos.y = _yMin + (_yBetween * (heightColor.r / 255f));
    }

    private bool chance(float chance)
    {
        // spawnChance is a percentage, so 50 becomes 0.5 and about half the rolls pass; 0 never
        // passes, and 100 fails only when Random.value returns exactly 1.
        return (Random.value < chance / 100f);
    }


}
