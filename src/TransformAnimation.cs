/*
 * Makes four child figures bob and sway continuously. Start finds children named "Person01" to
 * "Person04", records each one's start position and z angle, and draws a random speed and sway
 * amplitude for each. Update moves each child along sine curves around those start values.
 */
using System;
using UnityEngine;

public class TransformAnimation : MonoBehaviour {

    private rotateStruct[] rotationStructs;
    Transform[] mainTrans;

    float timer;

    private void Start() {
        // A random start between 0 and 1 puts separate instances out of phase.
        timer = UnityEngine.Random.value;
        mainTrans = new Transform[4];
        for (int i = 0; i < mainTrans.Length; i++)
            mainTrans[i] = transform.Find("Person0" + (i + 1));
        rotationStructs = new rotateStruct[4];
        for (int i = 0;i < 4;i++) {
            // The bob amplitude is 0.025 units up and down. The bob speed is 2.5 to 4 and the sway
            // speed 5 to 15, both in radians per second of timer.
            rotationStructs[i] = new rotateStruct(mainTrans[i].localPosition, mainTrans[i].localEulerAngles.z, UnityEngine.Random.Range(1.5f, 2.0f), UnityEngine.Random.Range(5f, 15f), .025f, UnityEngine.Random.Range(2.5f, 4f));
        }

    }

    private void Update() {
        UpdateTransform();
    }

    void UpdateTransform() {
        timer += Time.deltaTime;
        for (int i = 0; i < mainTrans.Length; i++) {
           mainTrans[i].localPosition = rotationStructs[i].startPos + Vector3.up * Mathf.Sin(timer * rotationStructs[i].speed) * rotationStructs[i].amplitude;
           // startRot is the start angle about z in degrees, and rotAmp is scaled by PI, so rotAmp
           // 2 gives about 6.3 degrees of swing.
           mainTrans[i].localRotation = Quaternion.Euler(0, 0, rotationStructs[i].startRot + rotationStructs[i].rotationAmplitude * Mathf.PI * Mathf.Sin(timer * rotationStructs[i].rotationSpeed));
        }
    }


    /// <summary>
    /// Per-child motion settings: start pose, sway amplitude and speed about z, and vertical bob
    /// amplitude and speed.
    /// </summary>
    struct rotateStruct {
        public rotateStruct(Vector3 startPos, float startRot, float rotAmp, float rotSpeed, float amp, float speed) {
            rotationAmplitude = rotAmp;
            rotationSpeed = rotSpeed;
            amplitude = amp;
            this.speed = speed;
            this.startPos = startPos;
            this.startRot = startRot;
        }

        public float rotationAmplitude;
        public float rotationSpeed;
        public float amplitude;
        public float speed;
        public float startRot;
        public Vector3 startPos;
    }
}
