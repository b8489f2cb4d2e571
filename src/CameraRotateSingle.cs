/*
 * Turns the camera left or right while hold-style buttons are down, keeping the yaw between two
 * bounds with a fixed pitch and smoothed motion. initAwalRotX sets the starting angles and a yaw
 * window around the start, btnDown/btnUp set the hold flags, and Update moves a target yaw each
 * frame and eases the transform toward it unless the shared game state or the lock blocks it.
 */
using UnityEngine;

public class CameraRotateSingle : MonoBehaviour {
    public float Rotation_Speed;
    public float Rotation_Friction;
    public float Rotation_Smoothness;
    float Resulting_Value_from_InputX, Resulting_Value_from_InputY;
    Quaternion Quaternion_Rotate_From, Quaternion_Rotate_To;

    public float terkecil, terbesar;
    public bool isLock;
    bool isLeftClick, isRightClick;

    public void initAwalRotX(float nilaiX, float nilaiY) {
        Resulting_Value_from_InputX = nilaiX;
        Resulting_Value_from_InputY = nilaiY;
        // The bounds sit 33 degrees either side of the start yaw, so nilaiY 180 gives 147 and 213.
        float TempTerkecil = Resulting_Value_from_InputY - 33;
        float TempTerbesar = Resulting_Value_from_InputY + 33;
        Debug.Log("nilaiY: " + nilaiY + ", TempTerkecil: " + TempTerkecil + ", TempTerbesar: " + TempTerbesar);
        if (TempTerkecil < TempTerbesar) {
            terkecil = TempTerkecil;
            terbesar = TempTerbesar;
        } else {
            terkecil = TempTerbesar;
            terbesar = TempTerkecil;
        }
    }

    public void setLockRotCam() {
        isLock = !isLock;
    }

    // Update is called once per frame
    void Update () {
        // Rotation runs only once the player exists, isKlik and isLookMeja are false, the game is
        // not over and the lock is off.
        if (PlaySingleS.instance.isPlayerCreate && !PlaySingleS.instance.isKlik && !PlaySingleS.instance.isLookMeja && !GlobalVarSingleS.isGameKelar && !isLock) {
            rotateCamByAcc ();
        }
    }

    void rotateCamByAcc () {
        // Pitch is reset to a fixed 21.32 degrees every frame, whatever initAwalRotX set.
        Resulting_Value_from_InputX = 21.32f;
        if (isRightClick && Resulting_Value_from_InputY < terbesar) {
            // The step per frame is 0.5 × speed × friction, e.g. 0.5 for speed 2 and friction 0.5;
            // right wins if both buttons are held, and the clamp below keeps the target inside the
            // bounds.
            Resulting_Value_from_InputY += .5f * Rotation_Speed * Rotation_Friction;
        } else if (isLeftClick && Resulting_Value_from_InputY > terkecil) {
            Resulting_Value_from_InputY += -.5f * Rotation_Speed * Rotation_Friction;
        }
        // Generate a smooth rotation
        Quaternion_Rotate_From = transform.rotation;
        Quaternion_Rotate_To = Quaternion.Euler(
            Resulting_Value_from_InputX,
            Mathf.Clamp(Resulting_Value_from_InputY, terkecil, terbesar),
            0
        );
        // Do final Rotation with smoothing
        transform.rotation = Quaternion.Lerp(
            Quaternion_Rotate_From,
            Quaternion_Rotate_To,
            Time.deltaTime * Rotation_Smoothness
        );
    }

    public void centerRotateY (float nilai) {
        Resulting_Value_from_InputY = nilai;
    }

    public void btnDown (int ke) {
        if (ke == 0) {
            isLeftClick = true;
        } else {
            isRightClick = true;
        }
    }

    public void btnUp (int ke) {
        if (ke == 0) {
            isLeftClick = false;
        } else {
            isRightClick = false;
        }
    }
}
