/*
 * Empty MonoBehaviour; it declares no fields or methods.
 */
using UnityEngine;
using JFSDK;
using System.Json;
using LitJson;

public class MMPayServer : MonoBehaviour {
}
