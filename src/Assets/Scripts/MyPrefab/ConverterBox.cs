/*
 * Pairs two Wireable boxes as each other's converter and shows an arrow, tinted by that box's
 * power type, while each box is activated. Awake links the boxes and hides both arrows; Update
 * keeps each arrow's visibility in step with its box.
 */
using UnityEngine;

[SelectionBase]
public class ConverterBox : MonoBehaviour {
    public Wireable box1;
    public Wireable box2;

    public GameObject box1arrow;
    public GameObject box2arrow;

    void Awake () {
        box1.converter = box2;
        box2.converter = box1;

        box1arrow.GetComponent<Renderer>().material.color = Constants.GetColorFromPowerType(box1.powerType);
        box1arrow.SetActive(false);

        box2arrow.GetComponent<Renderer>().material.color = Constants.GetColorFromPowerType(box2.powerType);
        box2arrow.SetActive(false);
    }

    void Update () {
        if (box1.activated != box1arrow.activeInHierarchy)
        {
            box1arrow.SetActive(box1.activated);
        }

        if (box2.activated != box2arrow.activeInHierarchy)
        {
            box2arrow.SetActive(box2.activated);
        }
    }
}
