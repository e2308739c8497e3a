/*
 * Picks one prefab path at random, loads it from Resources and keeps an inactive instance under
 * this transform. SpawnGestureShape later activates it, applies spawnScale and hands it uiCam. An
 * empty gestureShapePrefabs array makes the index lookup throw.
 */
using System;
using UnityEngine;

public class GestureShapeSpawner : MonoBehaviour
{
    public Camera uiCam;
    public string[] gestureShapePrefabs;

    private GameObject gestureShapeInstance;

    public Vector3 spawnScale = Vector3.one;

    public void Awake()
    {
        InitGestureShape();
    }

    public void InitGestureShape()
    {
        int randomIndex = UnityEngine.Random.Range(0, gestureShapePrefabs.Length);
        GameObject prefab = Resources.Load<GameObject>(gestureShapePrefabs[randomIndex]);

        gestureShapeInstance = Instantiate(prefab);

        gestureShapeInstance.transform.parent = transform;
        gestureShapeInstance.transform.localPosition = Vector3.zero;
        gestureShapeInstance.transform.localRotation = Quaternion.identity;

        gestureShapeInstance.SetActive(false);

        ForceLoadController.Prepare(prefab);
    }

    public GestureShape SpawnGestureShape()
    {
        // Activation runs GestureShape.Awake, which falls back to Camera.main. renderCam is
        // overwritten right after, before Update first uses it.
        gestureShapeInstance.SetActive(true);

        GestureShape gestureShape = gestureShapeInstance.GetComponent<GestureShape>();
        gestureShape.shapeParentTransform.transform.localScale = spawnScale;
        gestureShape.renderCam = uiCam;

        return gestureShape;
    }
}
