/*
 * Paints a crater texture into the active terrain's splat map each frame that ExcavatorDiging
 * reports digging. It restores the snapshot taken in Start when the application quits.
 */
using UnityEngine;

public class TextureChanger : MonoBehaviour
{
    float[,,] saved;
    TerrainData tData;
    public Texture2D tex;
    int xRes;
    int yRes;
    private int x;
    private int y;
    private int z;
    Color[] craterData;
    private int layers;

    void Start()
    {
        tData = Terrain.activeTerrain.terrainData;
        yRes = tData.alphamapHeight;
        xRes = tData.alphamapWidth;
        layers = tData.alphamapLayers;
        craterData = tex.GetPixels();
        saved = tData.GetAlphamaps(0, 0, xRes, yRes);
    }
    private void OnApplicationQuit()
    {
        tData.SetAlphamaps(0, 0, saved);
    }


    void Update()
    {
        if (ExcavatorDiging.isdigg)
        {
            {
                // Maps the hit point to alphamap cells, measured from the terrain origin. For
                // example, with size.x 500, xRes 512 and hitPoint.x 250, InverseLerp gives 0.5 and
                // centerX becomes 256.
                int centerX = (int)Mathf.Lerp(0, xRes, Mathf.InverseLerp(0, tData.size.x, ExcavatorDiging.hitPoint.x));
                int centerY = (int)Mathf.Lerp(0, yRes, Mathf.InverseLerp(0, tData.size.z, ExcavatorDiging.hitPoint.z));

                // Clamping by half the texture size keeps the whole patch inside the alphamap. For
                // a 64-pixel-wide texture, centerX is held between 32 and xRes-32.
                centerX = Mathf.Clamp(centerX, tex.width / 2, xRes - tex.width / 2);
                centerY = Mathf.Clamp(centerY, tex.height / 2, yRes - tex.height / 2);

                float[,,] alphamaps = tData.GetAlphamaps(centerX - tex.width / 2, centerY - tex.height / 2, tex.width, tex.height);
                for (x = 0; x < tex.height; x++)
                {
                    for (y = 0; y < tex.width; y++)
                    {
                        for (z = 0; z < layers; z++)
                        {
                            // Layer 1 gains the crater pixel's alpha and every other layer loses
                            // it. craterData is row-major, matching the patch's row-then-column
                            // indexing.
                            if (z == 1)
                                alphamaps[x, y, z] += craterData[x * tex.width + y].a;
                            else
                                alphamaps[x, y, z] -= craterData[x * tex.width + y].a;
                        }
                    }
                }
                tData.SetAlphamaps(centerX - tex.width / 2, centerY - tex.height / 2, alphamaps);
                
            }
        }
    }
}
