/*
 * Holds sprite arrays set in the editor and serves cat sprites by one-based id and ornament
 * sprites by asset name.
 */
using System;
using UnityEngine;

public class AllCatSprite : SingletonMono<AllCatSprite>
{
    [SerializeField]
    private Sprite[] OrnamentIconSprite;

    [SerializeField]
    private Sprite[] OrnamentPhotoSprite;

    [SerializeField]
    private Sprite[] CatSprite = new Sprite[44];

    private void Start()
    {
    }

    /// <summary>
    /// Ids are one-based and clamped: 0 or below returns the first sprite, and with 44 sprites an
    /// id of 50 returns the last.
    /// </summary>
    public Sprite GetCatSprite(int id)
    {
        if (id - 1 < 0)
        {
            id = 1;
        }
        if (id - 1 > CatSprite.Length - 1)
        {
            id = CatSprite.Length;
        }
        return CatSprite[id - 1];
    }

    public int GetCatSpriteCount()
    {
        return CatSprite.Length;
    }

    public Sprite GetOrnamentPhotoSprite(string name)
    {
        // Returns null when no sprite has exactly that name.
        return Array.Find(OrnamentPhotoSprite, (Sprite it) => it.name == name);
    }

    public Sprite GetOrnamentIconSprite(string name)
    {
        return Array.Find(OrnamentIconSprite, (Sprite it) => it.name == name);
    }
}
