/*
 * Treats each child of this object as a selectable vehicle. ChangeVehicle activates the chosen
 * child, tags it, unfreezes its Rigidbody and announces it through EventManager to the controls,
 * tools and minimap. A switch to tool controls then freezes it.
 */
using UnityEngine;

public class VehicleManager : MonoBehaviour
{
    GameObject currentVehicle;
    void OnEnable()
    {
        EventManager.VehicleChangeEvent += ChangeVehicle;
        EventManager.SwitchToolControlsEvent += FreezeVehicle;
    }

    void OnDisable()
    {
        EventManager.VehicleChangeEvent -= ChangeVehicle;
        EventManager.SwitchToolControlsEvent -= FreezeVehicle;
    }

    void ChangeVehicle(int index)
    {
        currentVehicle = transform.GetChild(index).gameObject;
        currentVehicle.SetActive(true);
        currentVehicle.tag = "Vehicle";
        currentVehicle.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        EventManager.SwitchVehicleControlsEvent(currentVehicle);
        EventManager.ToolSelectEvent(index);
        EventManager.MiniMapTargetEvent(currentVehicle);
    }

    /// <summary>
    /// Relies on ChangeVehicle having set currentVehicle first. On level 7 only Z position is
    /// locked, so the vehicle can still move otherwise.
    /// </summary>
    void FreezeVehicle(bool freeze)
    {
        if (freeze)
        {
            if (PlayerPrefs.GetInt("levelno") != 7)
            {
                currentVehicle.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                currentVehicle.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
            }
        }
        else
        {
            currentVehicle.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        }
    }
}
