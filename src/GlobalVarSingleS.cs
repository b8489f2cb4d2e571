/*
 * Static game state for a four-player round on one device with a double-six tile set. AcakKartu
 * resets the flags and deals the 28 tiles at random, seven per player, and makes whoever gets the
 * 0-0 tile move first; arrKPlayer then tracks which of each player's seven tiles are still in
 * hand. swapPlayer and PlayerCantDropf advance turns and end the game through PlaySingleS, and
 * resultGame scores the tiles left in hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalVarSingleS : MonoBehaviour {
    /// <summary>
    /// All 28 tiles of a double-six set, each stored as {low, high} pips.
    /// </summary>
    public static List<List<int>> arrKartu = new List<List<int>>(){
        new List<int>(){0, 0},
        new List<int>(){0, 1},
        new List<int>(){0, 2},
        new List<int>(){0, 3},
        new List<int>(){0, 4},
        new List<int>(){0, 5},
        new List<int>(){0, 6},

        new List<int>(){1, 1},
        new List<int>(){1, 2},
        new List<int>(){1, 3},
        new List<int>(){1, 4},
        new List<int>(){1, 5},
        new List<int>(){1, 6},

        new List<int>(){2, 2},
        new List<int>(){2, 3},
        new List<int>(){2, 4},
        new List<int>(){2, 5},
        new List<int>(){2, 6},

        new List<int>(){3, 3},
        new List<int>(){3, 4},
        new List<int>(){3, 5},
        new List<int>(){3, 6},

        new List<int>(){4, 4},
        new List<int>(){4, 5},
        new List<int>(){4, 6},

        new List<int>(){5, 5},
        new List<int>(){5, 6},

        new List<int>(){6, 6}
    };

    /// <summary>
    /// One hand per player, filled by AcakKartu; its entries are the same List&lt;int&gt; objects
    /// as those in arrKartu.
    /// </summary>
    public static List<List<int>>[] arrPlayer = new List<List<int>>[4] ;

    public static int dropKe = 0;
    public static int turnPlayerKe = 0;
    public static bool isGameKelar = false;
    public static int playerCantDrop = 0;
    public static bool isAutoDrop = false;
    public static bool isTouchKartu = false;
    /// <summary>
    /// True while tile j of player i is still in hand; j matches the tile's position in
    /// arrPlayer[i].
    /// </summary>
    public static bool[,] arrKPlayer = new bool[4, 7];

    //hasil game
    public static int[] skorPlayer = new int[4];
    public static string[] namaPlayer = new string[4];
    public static int[] avatarPlayer = new int[4];

    public static string[] namaCowo = new string[6];
    public static string[] namaCewe = new string[6];

    public static void AcakKartu () {
        //reset variable
        dropKe = 0;
        turnPlayerKe = 0;
        isGameKelar = false;
        playerCantDrop = 0;
        isAutoDrop = false;
        isTouchKartu = false;

        // Only the outer list is copied, so removing dealt tiles leaves arrKartu whole for the
        // next deal.
        List<List<int>> arrTemp = new List<List<int>>(arrKartu);
        for (int i = 0; i < 4; i++)
        {
            arrPlayer[i] = new List<List<int>>();
        }

        namaCowo[0] = "Azis";
        namaCowo[1] = "Joni";
        namaCowo[2] = "Andre";
        namaCowo[3] = "Sule";
        namaCowo[4] = "Dono";
        namaCowo[5] = "Meka";

        namaCewe[0] = "Nunung";
        namaCewe[1] = "Laila";
        namaCewe[2] = "Jenab";
        namaCewe[3] = "Nurul";
        namaCewe[4] = "Marika";
        namaCewe[5] = "Dini";

        // Each pass gives a random tile to a random player; if that player already has seven, the
        // pass does nothing and the loop tries again, and it ends because 28 tiles exactly fill
        // four hands of seven.
        while (arrTemp.Count > 0)
        {
            int ranKartuKe = Random.Range(0, arrTemp.Count);
            int rankePlayer = Random.Range(0, 4);
            if (rankePlayer == 0)
            {
                if (arrPlayer[0].Count < 7)
                {
                    cekBalak0(rankePlayer, arrTemp[ranKartuKe][0], arrTemp[ranKartuKe][1]);
                        
                    arrPlayer[0].Add(arrTemp[ranKartuKe]);
                    arrTemp.RemoveAt(ranKartuKe);
                }
            }
            else if (rankePlayer == 1)
            {
                if (arrPlayer[1].Count < 7)
                {
                    cekBalak0(rankePlayer, arrTemp[ranKartuKe][0], arrTemp[ranKartuKe][1]);

                    arrPlayer[1].Add(arrTemp[ranKartuKe]);
                    arrTemp.RemoveAt(ranKartuKe);
                }
            }
            else if (rankePlayer == 2)
            {
                if (arrPlayer[2].Count < 7)
                {
                    cekBalak0(rankePlayer, arrTemp[ranKartuKe][0], arrTemp[ranKartuKe][1]);

                    arrPlayer[2].Add(arrTemp[ranKartuKe]);
                    arrTemp.RemoveAt(ranKartuKe);
                }
            }
            else if (rankePlayer == 3)
            {
                if (arrPlayer[3].Count < 7)
                {
                    cekBalak0(rankePlayer, arrTemp[ranKartuKe][0], arrTemp[ranKartuKe][1]);

                    arrPlayer[3].Add(arrTemp[ranKartuKe]);
                    arrTemp.RemoveAt(ranKartuKe);
                }
            }
        }
        Debug.Log(arrPlayer[0].Count + ", " + arrPlayer[1].Count + ", " + arrPlayer[2].Count + ", " + arrPlayer[3].Count);

        //reset status semua kartu
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                arrKPlayer[i, j] = true;
            }
        }
    }

    public static void cekBalak0 (int PlayerKe, int kAtas, int kBawah) {
        // Only the 0-0 tile sets the starter, and it is dealt exactly once, so turnPlayerKe ends
        // up as its owner.
        if (kAtas == 0 && kBawah == 0) {
            Debug.Log("playerKe " + PlayerKe + " jalan first");
            turnPlayerKe = PlayerKe;
        }
    }

    public static void hideKartuInHandPlayer (int playerKe, int kartuKe) {
        arrKPlayer[playerKe, kartuKe] = false;
        Debug.Log("kartu ke" + kartuKe + " dari player" + playerKe + ", drop:" + arrKPlayer[playerKe, kartuKe]);
    }

    public static void swapPlayer () {
        // Turns go 0, 1, 2, 3 and then back to 0, and the next move starts at once.
        turnPlayerKe += 1;
        if (turnPlayerKe > 3) {
            turnPlayerKe = 0;
        }
        PlaySingleS.instance.mulaiJalan();
    }

    public static void PlayerCantDropf () {
        playerCantDrop++;
        // The game ends when this counter reaches 4; AcakKartu sets it back to 0.
        if (playerCantDrop == 4) {
            Debug.Log("kelar game");
            isGameKelar = true;
            PlaySingleS.instance.animCamKelar ();
        }
    }
    public static void resultGame () {
        for (int i = 0; i < 4; i++) {
            skorPlayer[i] = 0;
        }

        PlaySingleS.instance.initHasil();
        for (int i = 0; i < 4; i++) {
            int j = 0;
            foreach (var k in arrPlayer[i]) {
                // Only tiles still in hand count, e.g. [2,3] and [6,6] left in hand score 17.
                if (arrKPlayer[i, j]) {
                    skorPlayer[i] += k[0] + k[1];
                }
                j++;
            }
            Debug.Log(namaPlayer[i] + "(" + i + "): " + skorPlayer[i]);
        }

        // Sorts the scores ascending and moves the names with them, so index 0, shown first, has
        // the lowest score.
        System.Array.Sort(skorPlayer, namaPlayer);
        for (int i = 0; i < 4; i++) {
            PlaySingleS.instance.showHasil (i, namaPlayer[i], skorPlayer[i]);
        }
    }
}
