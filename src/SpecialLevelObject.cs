/*
 * A spinning special pickup. On collection it notifies the scene controller, detaches and hides
 * its model, and hands the model to a newly created GestureShapeEvent before the base class
 * destroys this object.
 */
using UnityEngine;

public class SpecialLevelObject : Collectable
{
    public GameObject model;
    protected GameSceneController sceneController;

    public void Awake()
    {
        sceneController = GameObject.FindObjectOfType<GameSceneController>();
    }

    protected override void OnCollected()
    {
        sceneController.OnCollectSpecialObject();
        // Detaching first keeps the model alive when this object's hierarchy is destroyed.
        model.transform.SetParent(null);
        model.SetActive(false);
        new GameObject("GestureShapeEvent").AddComponent<GestureShapeEvent>().specialObject = model;
        base.OnCollected();
    }

    protected void Update()
    {
        Vector3 currentRotation = model.transform.localEulerAngles;

        currentRotation.y += Time.deltaTime * 360;

        model.transform.localEulerAngles = currentRotation;
    }
}
