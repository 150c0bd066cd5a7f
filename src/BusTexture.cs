/*
 * Serializable pair of textures, base and normal, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class BusTexture
{
    public Texture baseImage;
    public Texture normalImage;
}
