/*
 * Builds a static three-level price table in Awake, keyed by player number, then by a slot number
 * from 1 to 7, then by step. GetNowMaxLevel reads the table's size for other code. From
 * PlayerDataProvider.getPlayers only the entry count is used; every price is generated here.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class EXCELREADER : MonoBehaviour {

    /// <summary>
    /// Filled by writeDictionay and null until some instance's Awake has run, so GetNowMaxLevel
    /// must not be called before that.
    /// </summary>
    public static Dictionary<int, Dictionary<int,Dictionary< int,float>>> PlayerUpdateData;//name:{level:{step,price}}

    void Awake(){
        writeDictionay();
    }

	// Use this for initialization
	void Start () {
                
	}

	// Update is called once per frame
	void Update () {
	
	}

    void writeDictionay() { 
        JsonData data = PlayerDataProvider.getPlayers();
        PlayerUpdateData = new Dictionary<int, Dictionary<int, Dictionary<int, float>>>();
        // Outer keys run from 1 to data.Count inclusive, so a source with 3 entries gives keys 1,
        // 2 and 3, and an empty source leaves the table empty.
        for (int i = 1; i <= data.Count;i+=1 ) {
            float thePrice;
            string tempStr;
            int rowAmmount = 20;
            Dictionary<int, float> kaduDic = new Dictionary<int, float>();
            // Each of the seven inner loops runs rowAmmount - 1 = 19 times, giving step keys 0 to
            // 18 with prices 100 to 1900. For example, s = 4 builds " 500", which float.Parse
            // reads as 500 because leading white space is allowed by default.
            for (int s = 0; s < rowAmmount - 1; s += 1) {
                tempStr = " " + (s + 1) * 100;
                thePrice = float.Parse(tempStr);
                kaduDic.Add(s,thePrice );
            }
            Dictionary<int, float> PipiDic = new Dictionary<int, float>();
            for (int k = 0; k < rowAmmount - 1; k += 1){
                tempStr = " " + (k + 1) * 100;
                thePrice = float.Parse(tempStr);
                PipiDic.Add(k, thePrice);
            }
            Dictionary<int, float> saierxiaoxiDic = new Dictionary<int, float>();
            for (int f = 0; f < rowAmmount - 1; f += 1){
                tempStr = " " + (f + 1) * 100;
                thePrice = float.Parse(tempStr);
                saierxiaoxiDic.Add(f, thePrice);
            }
            Dictionary<int, float> huangjinbubuDic = new Dictionary<int, float>();
            for (int g = 0; g < rowAmmount - 1; g += 1){
                tempStr = " " + (g + 1) * 100;
                thePrice = float.Parse(tempStr);
                huangjinbubuDic.Add(g, thePrice);
            }
            Dictionary<int, float> gelinDic = new Dictionary<int, float>();
            for (int q = 0; q < rowAmmount - 1; q += 1){
                tempStr = " " + (q + 1) * 100;
                thePrice = float.Parse(tempStr);
                gelinDic.Add(q, thePrice);
            }
            Dictionary<int, float> fengjDic = new Dictionary<int, float>();
            for (int b = 0; b < rowAmmount - 1; b += 1){
                tempStr = " " + (b + 1) * 100;
                thePrice = float.Parse(tempStr);
                fengjDic.Add(b, thePrice);
            }
            Dictionary<int, float> yiyoudaDic = new Dictionary<int, float>();
            for (int p = 0; p < rowAmmount - 1; p += 1){
                tempStr = " " + (p + 1) * 100;
                thePrice = float.Parse(tempStr);
                yiyoudaDic.Add(p, thePrice);
            }
            Dictionary<int, Dictionary<int, float>> extraDic = new Dictionary<int, Dictionary<int, float>>();
            extraDic.Add(1, kaduDic);
            extraDic.Add(2, PipiDic);
            extraDic.Add(3, saierxiaoxiDic);
            extraDic.Add(4,huangjinbubuDic);
            extraDic.Add(5, gelinDic);
            extraDic.Add(6, fengjDic);
            extraDic.Add(7, yiyoudaDic);
            // The table is recreated at the top of writeDictionay, so a second Awake replaces the
            // data instead of failing on a duplicate key.
            PlayerUpdateData.Add(i, extraDic);
        }


    
    }

    public static int GetNowMaxLevel() {
        int index = Globe.list_currentIndex;
        // Globe.list_currentIndex counts from 0 while player keys start at 1, hence the +1. The
        // result is the step count of slot 1, which is 19 with the generated table. An index
        // outside 0 to data.Count - 1 raises KeyNotFoundException.
        return PlayerUpdateData[index+1][1].Count;
    }
}
