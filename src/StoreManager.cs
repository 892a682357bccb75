/*
 * MonoBehaviour that imports Unity Purchasing but declares no members.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class StoreManager : MonoBehaviour{
	

}
