/*
 * Contract for data objects that are set up through one Initilize call.
 */
using UnityEngine;

public interface IData
{
    void Initilize();
}
