/*
 * Replaces the stored cards with one made by CreateTargetCard(100, 2, 2) and six by
 * CreateTargetCard(101, 2, 2). It then configures the card slider manager on this object and gives
 * it one prefab entry per card, keyed by the card's position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Testmanager : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
		// Existing cards are removed first so that the cards read back below are the seven created
		// here.
		ServiceFactory.SharedFactory.GetCardService().RemoveCards(ServiceFactory.SharedFactory.GetCardService().GetAllCards());
		ServiceFactory.SharedFactory.GetCardService().ResetCardID();
		
		ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(100, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
        ServiceFactory.SharedFactory.GetCardService().CreateTargetCard(101, 2, 2);
      
		UI3dDragSliderManager manager = transform.gameObject.GetComponent<UI3dDragSliderManagerForCard> ();
		
		//search scrollview and new centeron items
		manager.mScrollView = transform.GetChild (1).GetComponent<UIScrollView> ();
		
		manager.centerchild = transform.GetChild (1).GetChild (0).GetComponent<UICenterOnChild> ();
		
		manager.bigmodelParentParent = transform.GetChild (2).gameObject;
		manager.modelParentPrefab = transform.GetChild (1).GetChild (0).GetChild (0).gameObject;
		manager.itemWidth = 125;
		manager.bigModelScale = new Vector3 (4.5f, 4.5f, 4.5f);
		manager.midMedelScale = new Vector3 (1.6f, 1.6f, 1.6f);
		
		IList<Card> cards = ServiceFactory.SharedFactory.GetCardService().GetAllCards(); 
		Dictionary<int,PrefabsInstantiateBaseData> test = new 
			Dictionary<int,PrefabsInstantiateBaseData>(); 
		for (int i = 0; i< cards.Count; i++)
		{	
			 PrefabsInstantiateBaseData basdata = new PrefabsInstantiateBaseData();
			// The character's "3dmodel" entry from PlayerDataProvider names the offset prefab
			// under UI/Homepage; the model prefab name appends the characterId.
			string prefabsName = PlayerDataProvider.getPlayers()[cards[i].characterId]["3dmodel"].ToString();
			
			basdata.offsetPrefabName = "UI/Homepage/"+prefabsName;
			basdata.modelPrefabName = "PrimitiveObjects/InGameCharacters/character"+cards[i].characterId;
			
			// Keys run from 0 to Count - 1, as InitPanel requires; card and pet are left null
			// here.
			test.Add(i,basdata);
		}
		manager.dragOffsetPrefabItemNames = test;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
