/*
 * Holds the shared state for one table of this mode in static fields, and deals, tracks and scores
 * the 28 dominoes. initAwal resets the counters, hand lists and visibility flags, and InitPemain
 * fills in one seat's identity. AcakKartu then deals the tiles through InitKartu, which also
 * chooses the seat that moves first. During play, swapPlayer rotates turnPlayerKe over the seated
 * players and PlayerCantDropf counts blocked turns until the game ends. resultGame then scores the
 * tiles still in hand and passes ranked rows to PlayMMS; every field except instance is static, so
 * one set of values serves the whole scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalVarMMS : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the component that woke last; AcakKartu and InitKartu are instance methods
    /// reached through it.
    /// </summary>
    public static GlobalVarMMS instance;
    
    /// <summary>
    /// turnPlayerKe is a seat index from 0 to totPemain-1, and playerCantDrop counts blocked turns,
    /// which PlayerCantDropf compares with totPemain.
    /// </summary>
    public static int dropKe = 0,turnPlayerKe = 0, playerCantDrop=0;

    public static bool isGameKelar = false,isAutoDrop, isTouchKartu;

    /// <summary>
    /// All 28 tiles as {a,b} pairs with a ≤ b over 0 to 6, ordered by a then b. A deal position n
    /// from 1 to 28 maps to index n-1, so positions 1, 8, 14, 19, 23, 26 and 28 are the doubles
    /// {0,0} through {6,6}.
    /// </summary>
    public static List<List<int>> arrKartu = new List<List<int>>(){new List<int>(){0,0},new List<int>(){0,1},new List<int>(){0,2},new List<int>(){0,3},new List<int>(){0,4},new List<int>(){0,5},new List<int>(){0,6},
        new List<int>(){1,1},new List<int>(){1,2},new List<int>(){1,3},new List<int>(){1,4},new List<int>(){1,5},new List<int>(){1,6},new List<int>(){2,2},new List<int>(){2,3},new List<int>(){2,4},new List<int>(){2,5},new List<int>(){2,6},
        new List<int>(){3,3},new List<int>(){3,4},new List<int>(){3,5},new List<int>(){3,6},new List<int>(){4,4},new List<int>(){4,5},new List<int>(){4,6},new List<int>(){5,5},new List<int>(){5,6},new List<int>(){6,6}};

    /// <summary>
    /// The List copy constructor builds a new outer list that holds the same inner pair lists as
    /// arrKartu; InitKartu reads tiles from here, so the hands share these pair objects.
    /// </summary>
    public static List<List<int>> temp = new List<List<int>>(arrKartu);//copy list 

    /// <summary>
    /// One tile list per seat, created empty by initAwal; AcakKartu must not run before that, or
    /// Add is called on a null list.
    /// </summary>
    public static List<List<int>>[] arrPlayer = new List<List<int>>[4];

    /// <summary>
    /// True while a hand slot is still held; hideKartuInHandPlayer clears it and resultGame counts
    /// only the slots that are true.
    /// </summary>
    public static bool[,] arrKPlayer = new bool[4,7];//tampilKartuDiArena
    /// <summary>
    /// The index into temp of the tile in each seat's slot, in the order InitKartu dealt it.
    /// </summary>
    public static int[,] noListCardPlayer = new int[4,7];
    /// <summary>
    /// resultGame adds to this with +=, so initAwal must zero it between games.
    /// </summary>
    public static int[] skorPlayer = new int[4];//skor tiap player
    /// <summary>
    /// Four copies of the scores, each sorted in resultGame alongside a different parallel array.
    /// </summary>
    public static int[] skorPlayerSort0, skorPlayerSort1, skorPlayerSort2, skorPlayerSort3;
    public static string[] usernamePlayerSort;
    public static int[] IDPlayerSort, IDplySort;
    public static bool[] isRobotSort, isClickRematch;
    public static int[] IDPlayer = new int[4], kartuPeKe = new int[4];
    public static string[] FBIDPlayer = new string[4],usernamePlayer = new string[4];

    public static int[] avatarPlayer = new int[4];//gambar di photon, sumber
    public static int superUserKe = 0;//buat avatar
    public static string[] IDGpemain = new string[4];//chatBubble
    public static bool[] isRobot = new bool[4];
    public static int[] IDply = new int[4];
    public static int totPemain=0;

    /// <summary>
    /// With fewer than four players, lowestCard holds the smallest deal position given to a seated
    /// player and ke marks whether it has been seeded; initAwal resets both flags.
    /// </summary>
    public static int lowestCard = 0;
    public static bool isAdaBalak=false;
    public static int ke=0;

    void Awake()
    {
        instance = this;
        totPemain = 0;
    }

    /// <summary>
    /// Deals the 28 tiles in fixed order to random seats, each capped at seven. With fewer than four
    /// seated players the empty seats' tiles stay out of play.
    /// </summary>
    public void AcakKartu()
    {
        int dapatKartuKe = 1;
        int[] kartuPemainKe = new int[4];
        while(dapatKartuKe<29)
        {
            // The seat is drawn from all four; a full seat or a skipped case makes the loop draw
            // again without advancing dapatKartuKe.
            int pemainKeSem = Random.Range(0,4);//supaya salah satu player yang dipercaya
            // On rematch, the doubles are steered toward the seat whose IDPlayer matches IDjuara.
            if(PlayerStatS.instance.isRematch)//kalo jika bukan rematch gausa ada ini
            {
                // Double positions: dealing one to the IDjuara seat sets isAdaBalak. Other seats
                // may take the first six doubles, but if no double has reached that seat yet,
                // position 28 ({6,6}) is drawn again until the IDjuara seat is picked.
                if(dapatKartuKe==1 || dapatKartuKe == 8 || dapatKartuKe == 14 ||
                    dapatKartuKe == 19 || dapatKartuKe == 23 || dapatKartuKe == 26 || dapatKartuKe == 28)
                {
                    if(kartuPemainKe[pemainKeSem]<7)
                    {
                        if(IDPlayer[pemainKeSem] == PlayerStatS.instance.IDjuara)//cek pemain yang dikehendaki, misalnya pilihan balak
                        {
                            InitKartu(pemainKeSem,kartuPemainKe[pemainKeSem],dapatKartuKe);
                            kartuPemainKe[pemainKeSem]++;
                            dapatKartuKe++;
                            isAdaBalak = true;
                        }
                        else
                        {
                            if(dapatKartuKe == 28 && isAdaBalak == false)
                            {
                                continue;
                            }
                            InitKartu(pemainKeSem,kartuPemainKe[pemainKeSem],dapatKartuKe);
                            kartuPemainKe[pemainKeSem]+=1;
                            dapatKartuKe++;
                        }
                    }
                }
                else
                {
                    if(kartuPemainKe[pemainKeSem] < 7)
                    {
                        if(IDPlayer[pemainKeSem] == PlayerStatS.instance.IDjuara)//cek pemain yang dikehendaki, misalnya pilihan balak
                        {
                            // Holds back the IDjuara seat's seventh slot while it has no double,
                            // so a later double can still fill it; the non-double tile is drawn
                            // again for another seat.
                            if(kartuPemainKe[pemainKeSem]== 6 && isAdaBalak == false)
                            {
                                continue;
                            }
                            InitKartu(pemainKeSem,kartuPemainKe[pemainKeSem],dapatKartuKe);
                            kartuPemainKe[pemainKeSem]+=1;
                            dapatKartuKe++;
                        }
                        else
                        {
                            InitKartu(pemainKeSem,kartuPemainKe[pemainKeSem],dapatKartuKe);
                            kartuPemainKe[pemainKeSem]+=1;
                            dapatKartuKe++;
                        }
                    }
                }
            }
            else
            {
                // Without rematch, each tile goes to the first drawn seat that has fewer than
                // seven tiles.
                if(kartuPemainKe[pemainKeSem] < 7)
                {
                    InitKartu(pemainKeSem,kartuPemainKe[pemainKeSem],dapatKartuKe);
                    kartuPemainKe[pemainKeSem]+=1;
                    dapatKartuKe++;
                }
            }
        }
    }

    public static void initAwal()
    {
        dropKe =0;//ini yg ngatur drop2nya
        turnPlayerKe =0;

        isGameKelar = false;//kalo true, stop game
        playerCantDrop = 0;

        isAutoDrop = false;
        isTouchKartu = false;
        ke = 0;
        isAdaBalak = false;

        List<List<int>> temp = new List<List<int>>(arrKartu);

        // Gives each seat a new, empty hand and sets kartuPeKe to zero.
        for(int i = 0; i <4; i++)
        {
            arrPlayer[i] = new List<List<int>>();
            kartuPeKe[i] = 0;
        }

        for(int i=0;i<4;i++)
        {
            for(int j=0;j<7;j++)
            {
                arrKPlayer[i,j] = true;//visible semua kartu
            }
        }

        for(int i=0;i<4;i++)
        {
            isRobot[i] = false;
            skorPlayer[i] = 0;
        }
    }

    /// <summary>
    /// ke here is the parameter, not the static field. InitKartu compares IDPlayer with IDjuara, so
    /// the seats need filling before AcakKartu runs.
    /// </summary>
    public static void InitPemain(int ke, int ID, string fbID, string username, int avatarPemain, int idply)
    {
        LogS.instance.displayLog("pemainKe: "+ke+", ID: "+ID+", userName: "+username+", Avatar: "+avatarPemain);

        IDPlayer[ke] = ID;
        FBIDPlayer[ke] = fbID;
        usernamePlayer[ke] = username;
        avatarPlayer[ke] = avatarPemain;
        IDply[ke] = idply;
    }
     
    public void InitKartu(int pemainKe, int kartuDiTangan, int kartuKe)
    {
        // kartuKe is the 1-based deal position, and slot kartuDiTangan keeps the 0-based tile
        // index.
        noListCardPlayer[pemainKe,kartuDiTangan] = kartuKe-1;
        arrPlayer[pemainKe].Add(temp[kartuKe-1]);
        
        // On rematch, every tile dealt to the IDjuara seat sets that seat as first to move, so the
        // last such deal leaves it in turnPlayerKe.
        if(PlayerStatS.instance.isRematch==true)
        {
            if(IDPlayer[pemainKe] == PlayerStatS.instance.IDjuara)//cek pemain yang dikehendaki, misalnya pilihan balak
            {
                Debug.Log("pemain: "+pemainKe+", kartuKe: "+(kartuKe-1)+"\n"+temp[kartuKe-1][0]+", "+temp[kartuKe-1][1]);
                turnPlayerKe = pemainKe;
            }
        }
        else
        {
            // With four players, the seat that gets position 1, tile {0,0}, moves first.
            if(totPemain == 4)
            {
                if(kartuKe==1)//cek pemain yang dikehendaki, dalam arti cek siapa yang dapat kartu 0|1 untuk turn 1st
                {
                // turn 1 = giliran yg dapat kartu 0|1 pertama kali/ sifatnya random
                    turnPlayerKe = pemainKe; 
                }
            }
            else if(pemainKe < totPemain)
            {//yg dapetin kartu kecil ampe 3lbh yg dpt dia jalan pertama
                // With fewer players, the lowest tile dealt to a seated player decides the leader;
                // tiles dealt to empty seats stay out of play. The first call only seeds lowestCard.
                if(ke == 0)
                {
                    lowestCard = kartuKe;
                    ke++;
                }
                // Example: the first seated deal is position 5, so lowestCard becomes 5 and that
                // seat leads. A later seated deal at position 3 passes this test, sets lowestCard
                // to 3 and moves the lead. Each new low also sends that tile's two values to
                // initNilaiKartuAwal.
                if(kartuKe <= lowestCard)
                {
                    lowestCard = kartuKe;
                    turnPlayerKe = pemainKe;

                    PlayMMS.instance.initNilaiKartuAwal(temp[kartuKe-1][0],temp[kartuKe-1][1]);
                }
            }
        }
    }

    public static void hideKartuInHandPlayer(int playerKe, int kartuKe)
    {
        // kartuKe here is the hand slot from 0 to 6, which matches the order the tiles were added
        // to arrPlayer.
        arrKPlayer[playerKe,kartuKe] = false;

        LogS.instance.displayLog("\nkartu ke"+kartuKe+" dari player"+playerKe+", drop:"+arrKPlayer[playerKe,kartuKe]) ;
    }
    public static void swapPlayer()
    {
        // Wraps over the seated players only: with totPemain 3 the sequence is 0, 1, 2, 0.
        turnPlayerKe++;
        if(turnPlayerKe>totPemain-1)
        {
            turnPlayerKe=0;
        }
        
        PlayMMS.instance.mulaiJalan();
    }

    public static void PlayerCantDropf()
    {
        playerCantDrop ++;

        // The game ends when the count equals totPemain; this file resets the count only in
        // initAwal.
        if(playerCantDrop == totPemain)
        {
            LogS.instance.displayLog("\nkelar game");
            isGameKelar = true;
            PlayMMS.instance.animCamKelar();
        }
    }

    public static void resultGame()
    {
        // The result arrays are sized to the seated players, so seats at index totPemain and above
        // are left out.
        skorPlayerSort0 = new int[totPemain];
        skorPlayerSort1 = new int[totPemain];
        skorPlayerSort2 = new int[totPemain];
        skorPlayerSort3 = new int[totPemain];
        usernamePlayerSort = new string[totPemain];
        IDPlayerSort = new int[totPemain];
        IDplySort = new int[totPemain];
        isRobotSort = new bool[totPemain];
        isClickRematch = new bool[totPemain];

        PlayMMS.instance.initHasil();//init awal sort hasil scoreboard

        for(int i=0; i<totPemain;i++)
        {
            int kartuKe = 0;
            // kartuKe walks the hand in deal order, which is the slot order arrKPlayer uses.
            // Example: remaining tiles {2,3} and {5,5} add 15.
            foreach(List<int> ply in arrPlayer[i])
            {
                if(arrKPlayer[i,kartuKe]==true)
                {
                    skorPlayer[i]+=ply[0]+ply[1];
                }
                kartuKe++;
            }
            LogS.instance.displayLog(usernamePlayer[i]+"("+i+"): "+skorPlayer[i]);
            isClickRematch[i] = false;
        }

        //copy dulu skorAsli
        System.Array.Copy(skorPlayer,skorPlayerSort0, totPemain);
        System.Array.Copy(skorPlayer,skorPlayerSort1, totPemain);
        System.Array.Copy(skorPlayer,skorPlayerSort2, totPemain);
        System.Array.Copy(skorPlayer,skorPlayerSort3, totPemain);

        System.Array.Copy(usernamePlayer,usernamePlayerSort, totPemain);
        System.Array.Copy(IDply,IDplySort, totPemain);
        System.Array.Copy(IDPlayer,IDPlayerSort, totPemain);
        System.Array.Copy(isRobot,isRobotSort, totPemain);

        // Array.Sort(keys, items) sorts the scores in ascending order and moves the paired array
        // to match, so row 0 has the lowest remaining pip total. Example: scores 12, 5, 9 become
        // 5, 9, 12, with the names moved alongside.
        System.Array.Sort(skorPlayerSort0, usernamePlayerSort);

        System.Array.Sort(skorPlayerSort1, IDplySort);
        System.Array.Sort(skorPlayerSort2, IDPlayerSort);
        System.Array.Sort(skorPlayerSort3, isRobotSort);

        for(int i=0; i<totPemain; i++)
        {
            // Only names and scores go to showHasil; the other sorted arrays are left in the
            // static fields.
            PlayMMS.instance.showHasil(i, usernamePlayerSort[i], skorPlayerSort0[i]);
        }
    }
}
