/*
 * Registers builders for the table prefabs with Host under resource-style keys. They cover a tile
 * with two face renderers, the KartuDrop with marker points around such a tile, the bare
 * KartuArena tile, and a single and a multi avatar for each index from 0 to 5. Every tile's
 * NilaiKartu gets the same lazily built array of seven named placeholder textures.
 */
using UnityEngine;
using UnityEngine.UI;

// The table prefabs: the preview tile, the placed tile and the avatars.
public static class Prefabs
{
    /// <summary>
    /// The key is public because TableScenes loads KartuArena by this same string.
    /// </summary>
    public const string KartuArena = "Card/KartuArena";

    public static void Register()
    {
        Host.RegisterPrefab("Card/KartuDrop", KartuDrop);
        Host.RegisterPrefab(KartuArena, Arena);
        for (int i = 0; i < 6; i++)
        {
            // n copies i so each registered lambda builds the avatar for its own index.
            int n = i;
            Host.RegisterPrefab("Chara/single/Avatar" + n, () => Single(n));
            Host.RegisterPrefab("Chara/multi/Avatar" + n, () => Multi(n));
        }
    }

    static Texture[] gambar;

    static Texture[] Gambar()
    {
        // The array is built once on the first call and shared by every tile, so changing one
        // entry changes it for all tiles.
        if (gambar == null)
        {
            gambar = new Texture[7];
            for (int i = 0; i < 7; i++)
            {
                gambar[i] = new Texture2D(4, 4);
                gambar[i].name = "mata" + i;
            }
        }
        return gambar;
    }

    static GameObject At(GameObject parent, string name, float x, float y, float z)
    {
        GameObject go = Build.Child(parent, name);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // A tile: NilaiKartu with [0] top face and [1] bottom face, 0.1 long along local z.
    static GameObject Tile(GameObject parent, string name)
    {
        GameObject t = Build.Child(parent, name);
        // The faces sit 0.025 on either side of the tile centre along local z. KartuDrop adds
        // ujung markers at plus and minus 0.05 and lihat markers at plus and minus 0.10.
        At(t, "atas", 0, 0, 0.025f).AddComponent<MeshRenderer>();
        At(t, "bawah", 0, 0, -0.025f).AddComponent<MeshRenderer>();
        t.AddComponent<NilaiKartu>().gambar = Gambar();
        return t;
    }

    static GameObject KartuDrop()
    {
        GameObject root = new GameObject("KartuDrop");
        root.AddComponent<BoxCollider>();
        GameObject cc = Tile(root, "cc");
        At(cc, "ujungAtas", 0, 0, 0.05f);
        At(cc, "ujungBawah", 0, 0, -0.05f);
        At(cc, "lihatAtas", 0, 0, 0.10f);
        At(cc, "lihatBawah", 0, 0, -0.10f);
        GameObject rot = Build.Child(cc, "RotSprite");
        rot.AddComponent<SpriteRenderer>();
        rot.AddComponent<ListSprite>().gambar = Build.Sprites("rotasi", 2);
        return root;
    }

    static GameObject Arena()
    {
        return Tile(null, "KartuArena");
    }

    static GameObject Single(int n)
    {
        GameObject root = new GameObject("Avatar" + n);
        GameObject hand = At(root, "Hand", 0, 2.33f, -0.55f);
        for (int j = 0; j < 7; j++)
        {
            GameObject k = Tile(hand, "Kartu" + j);
            // The seven tiles are spaced 0.03 apart along x: j of 0 gives -0.09 and j of 6 gives
            // -0.09 + 0.18 = 0.09.
            k.transform.localPosition = new Vector3(-0.09f + 0.03f * j, -0.011f, 0.023f);
            k.AddComponent<BoxCollider>();
        }
        return root;
    }

    static GameObject Multi(int n)
    {
        GameObject root = new GameObject("Avatar" + n);
        root.AddComponent<Animator>().AddEvent("Drop", 1f, "AnimDropKelar");
        root.AddComponent<AnimAvatar>();
        GameObject holder = At(root, "Canvas", 0, 1.6f, 0);
        Image photo = Build.Add<Image>(holder, "Photo");
        photo.gameObject.AddComponent<ListPictFBS>().gambar = new Sprite[] { Build.Sprite("avatarCowo"), Build.Sprite("avatarCewe") };
        return root;
    }
}
