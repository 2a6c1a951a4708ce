using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds shake coroutines that nothing here starts; target, speed and offsets are never read.
/// </summary>
public class CameraController : MonoBehaviour
{
    Transform _transform;
    [SerializeField] private Transform target;
    [SerializeField] private float speed=2f;
    [SerializeField] private float yoffset=2f;
    [SerializeField] private float zoffset=-20f;
    [SerializeField] private float shakeduration =10f;
    [SerializeField] private float shakemagnitude=10f;


// Start is called before the first frame update
    void  Start()
    {
          
          _transform=transform.GetComponent<Transform>();
    }
    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator CameraVibration(float duration , float magnitude)
    {
        Vector3 originalPos = _transform.position;  //original location of the camera not with player
        float elapsed = 0.0f;                       //time elapsed since effect starts
        while (elapsed < duration)
        {
            // Offset is a random point in a unit sphere, so z moves too, and magnitude is ignored.
            _transform.position= originalPos + Random.insideUnitSphere;     //x and y position for camera
            Debug.Log(elapsed); 
            elapsed += Time.deltaTime; 
            yield return null;                                              
        }
        // Restores the position taken at the start, undoing any other movement made during the
        // shake.
        _transform.position=originalPos;
    }

    // function used to shake camera things based on user's current pos
    IEnumerator CameraVibrationFollowingPlayer(float duration,float magnitude)
    {

        float elapsed=0.0f;
        Vector3 startframe= _transform.position;          //important, gets camera pos and puts in StartFrame
        while (elapsed < duration)
        {
            // Reads back the already-shaken position, so offsets build up each frame.
            startframe=_transform.position;             //update as camera moves
            _transform.position=startframe+Random.insideUnitSphere;   // random x and y  to move
            Debug.Log(elapsed);
            elapsed +=Time.deltaTime;                           // update elapsed to track the time elapsed
            yield return null;
        }
        _transform.position=startframe;

    }
}
