using UnityEngine;

/// <summary>
/// Relays the private cheat_0 and cheat_1 methods to GeneralControler's debug sequence.
/// </summary>
public class InGameCheats : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void cheat_0() {
        GeneralControler.CheatsAdd_0();
    }
    private void cheat_1()
    {
        GeneralControler.CheatsAdd_1();
 
    }
}
