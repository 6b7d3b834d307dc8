/*
 * Keeps a pool of inactive AI cars made from one prefab. InitializeCar creates hidden instances
 * until the list holds the requested number. GetAICar hands out the first pooled car after
 * reactivating it, or makes a new active one when the list is empty. AIPool.RecycleAICar puts cars
 * back into aiList.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIArray : MonoBehaviour
{
    public GameObject prefabAICar;
    public List<AIMoveCtrl> aiList = new List<AIMoveCtrl>();
    /// <summary>
    /// Running suffix for instance names. It only grows, so each instance from this array gets a
    /// distinct name.
    /// </summary>
    int count;
    void Start()
    {
        count = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public AIMoveCtrl GetAICar()
    {
        if (aiList.Count == 0)
        {
            GameObject temp = Instantiate(prefabAICar) as GameObject;
            AIMoveCtrl aiCar = temp.GetComponent<AIMoveCtrl>();
            temp.name = aiCar.aiCar.carType + " " + count;
            count++;
            return aiCar;
        }
        else
        {
            AIMoveCtrl aiCar = aiList[0];
            aiCar.gameObject.SetActiveRecursively(true);
            // The car is taken out of the list, so the same instance is not handed out twice while
            // in use.
            aiList.RemoveAt(0);

            return aiCar;

        }


    }

    public void InitializeCar(int num)
    {
        while (aiList.Count < num)
        {
            GameObject temp = Instantiate(prefabAICar) as GameObject;
            AIMoveCtrl aiCar = temp.GetComponent<AIMoveCtrl>();
            temp.name = aiCar.aiCar.carType + " " + count;
            temp.SetActiveRecursively(false);
            count++;
            aiList.Add(aiCar);
        }



    }
}
