/*
 * Keeps a size by size RGB texture in step with tree states and hands it to a material as
 * _RenderTexture. Start paints the texture white. Each setTreeState call then recolours one pixel:
 * white for alive, red for burning, blue for dead.
 */
using UnityEngine;

public class TreestateToShader : MonoBehaviour {

    public Texture2D treeMap;
    Texture2D shadermap;
    public Material treesMat;
    public int size = 256;


    // Use this for initialization
    void Start () {
        shadermap = new Texture2D(size, size, TextureFormat.RGB24, false);


        // The fill uses treeMap's dimensions rather than size, so treeMap must be assigned before
        // Start runs.
        for (int i = 0; i < treeMap.height; i++)
        {
            for (int k = 0; k < treeMap.width; k++)
            {
                shadermap.SetPixel(k, i, Color.white);
            }
        }

        shadermap.Apply();

        treesMat.SetTexture("_RenderTexture", shadermap);
    }


    public void setTreeState(TreeState state, Vector2 pos)
    {
        // NonExisting matches no case and leaves the pixel unchanged.
        switch (state)
        {
            case TreeState.Alive:
                setPixel((int)pos.x, (int)pos.y, Color.white);
                break;
            case TreeState.Burning:
                setPixel((int)pos.x, (int)pos.y, Color.red);
                break;
            case TreeState.Dead:
                setPixel((int)pos.x, (int)pos.y, Color.blue);
                break;
        }
    }

    private void setPixel(int x, int z, Color color)
    {
        shadermap.SetPixel(x, z, color);
        // Apply uploads the change at once, so the material shows it on the next render.
        shadermap.Apply();
    }
}
