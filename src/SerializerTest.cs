/*
 * Round-trips test objects through Serializer.ObjectToBytes and Serializer.BytesToObject and
 * compares the fields before and after. Each test builds a value, serializes it, and deserializes
 * it by passing the instance's runtime type. Mismatches are reported with Debug.LogError instead
 * of an exception, so later checks and tests still run. TestTypeB and TestTypeValue give the tests
 * int, float, string, DateTime, nested object and list fields.
 */
using UnityEngine;
using System.Collections;

 public class SerializerTest : MonoBehaviour {

    // Use this for initialization
    void Start () {

        TestDateOnly();
        TestEventInfo();
        Debug.Log("test complete");
    }

    /// <summary>
    /// Only timestamp is set; the other fields keep their defaults.
    /// </summary>
    void TestDateOnly() {
        TestTypeValue value = new TestTypeValue();
        value.timestamp = new System.DateTime(2012, 1, 2);
        byte[] bytes = Serializer.ObjectToBytes(value);
        System.Type type = value.GetType();
        // The cast succeeds only if BytesToObject returns an instance of the type passed in.
        TestTypeValue fromByteTest = (TestTypeValue) Serializer.BytesToObject(bytes, type);

        // DateTime.Equals compares ticks, so any lost precision makes this fail.
        AssertEqual("date not correct",value.timestamp,fromByteTest.timestamp);

    }

    /// <summary>
    /// All fields keep their defaults, so tString and list start as null.
    /// </summary>
    void TestNull() {
        TestTypeValue value = new TestTypeValue();
        byte[] bytes = Serializer.ObjectToBytes(value);
        System.Type type = value.GetType();
        TestTypeValue fromByteTest = (TestTypeValue) Serializer.BytesToObject(bytes, type);

        if (fromByteTest.tInt != value.tInt){
            Debug.LogError("tInt Error");
        }

        // For strings, != compares content, so null on both sides passes.
        if (fromByteTest.tString != value.tString) {
            Debug.LogError("tString Error");
        }

        // For IList, != compares references, so this passes only if list comes back null.
        if (fromByteTest.list != value.list) {
            Debug.LogError("List Error");
        }
    }

   void TestGeneral() {
        TestTypeValue value = new TestTypeValue();
        value.tInt = 2266;
        value.tFloat = 1.1f;
        // A non-ASCII string checks that the string encoding survives the round trip.
        value.tString = "今天我";
        value.timestamp = new System.DateTime(1970,1,2);

        TestTypeB B = new TestTypeB();
        B.id = 50000;
        B.name = "foobar";
        value.child = B;
        byte[] bytes = Serializer.ObjectToBytes(value);
        System.Type type = value.GetType();
        TestTypeValue fromByteTest = (TestTypeValue) Serializer.BytesToObject(bytes, type);

        if (fromByteTest.tFloat != value.tFloat) {
            Debug.LogError("Float Error");
        }

        // Equals is called on the deserialized value, so a null tString throws
        // NullReferenceException instead of logging.
        if (!fromByteTest.tString.Equals(value.tString)) {
            Debug.LogError("tString Error  acutal: " + fromByteTest.tString);
        }


        if (fromByteTest.tInt != value.tInt) {
            Debug.LogError("tInt Error");
        }

        // If child comes back null, this throws before any error is logged.
        if (fromByteTest.child.id != value.child.id){
            Debug.LogError("child id Error");
        }

        if (!fromByteTest.child.name.Equals(value.child.name)){
            Debug.LogError("child name Error");
        }
        AssertEqual("date not correct",value.timestamp,fromByteTest.timestamp);
    }

    void TestNullListButNonNullChild() {
        TestTypeValue value = new TestTypeValue();

        TestTypeB B = new TestTypeB();
        B.id = 50000;
        B.name = "foobar";
        value.child = B;

        byte[] bytes = Serializer.ObjectToBytes(value);
        System.Type type = value.GetType();
        TestTypeValue fromByteTest = (TestTypeValue) Serializer.BytesToObject(bytes, type);


        // This is a reference check, so it passes only when list is deserialized as null.
        if (fromByteTest.list != value.list) {
            Debug.LogError("Float Error");
        }



        if (fromByteTest.child.id != value.child.id){
            Debug.LogError("child id Error");
        }

        if (!fromByteTest.child.name.Equals(value.child.name)){
            Debug.LogError("child name Error");
        }
    }

    void TestList() {
        TestTypeValue value = new TestTypeValue();
        value.list = new System.Collections.Generic.List<TestTypeB>();
        TestTypeB B = new TestTypeB();
        B.id = 1000000;
        B.name = "foo";

        TestTypeB B1 = new TestTypeB();
        B1.id = 1000001;
        B1.name = "bar";

        value.list.Add(B);
        value.list.Add(B1);
        byte[] bytes = Serializer.ObjectToBytes(value);
        System.Type type = value.GetType();
        TestTypeValue fromByteTest = (TestTypeValue) Serializer.BytesToObject(bytes, type);

        // AssertEqual boxes both counts; Equals on boxed ints compares values, so 2 equals 2.
        AssertEqual("list contain 2 child",2,fromByteTest.list.Count);
        for (int i = 0;i < fromByteTest.list.Count;i++) {
            AssertEqual("child id not equal", value.list[i].id, fromByteTest.list[i].id);
            AssertEqual( "child name not equal", value.list[i].name,fromByteTest.list[i].name);
        }
    }

    void TestEventInfo() {
        EventInfo info = new EventInfo();
        info.eventId = 1;
        // An empty name checks that an empty string comes back as empty and not as null.
        info.name = string.Empty;
        info.desc = "hehehehehehehhehehe";
        // DateTime.Now carries sub-millisecond ticks, so the startDate check needs full tick
        // precision.
        info.startDate = System.DateTime.Now;
        info.endDate = System.DateTime.Now.AddDays(1);
        info.eventType = 3;

        info.markType = "kk";
        info.eventLandMarkPrize = new System.Collections.Generic.List<EventLandMarkPrize>();
        EventLandMarkPrize prize = new EventLandMarkPrize();
        prize.eventId = 1;
        prize.markCount = 3000;
        prize.markPrize = new System.Collections.Generic.List<EventPrize>();
        EventPrize item = new EventPrize();
        item.type = "type1";
        item.count = 3;
        EventPrize item2 = new EventPrize();
        item2.type = "type2";
        item2.count = 5;
        prize.markPrize.Add(item);
        prize.markPrize.Add(item2);
        info.eventLandMarkPrize.Add(prize);
        info.eventBackGroundName = "test";

        byte[] bytes = Serializer.ObjectToBytes(info);
        System.Type type = info.GetType();
        EventInfo fromByteTest = (EventInfo) Serializer.BytesToObject(bytes, type);

        AssertEqual("child id not equal", info.eventId, fromByteTest.eventId);
        AssertEqual( "child name not equal", info.name,fromByteTest.name);
        AssertEqual("child id not equal", info.startDate, fromByteTest.startDate);
        AssertEqual( "child name not equal", info.endDate,fromByteTest.endDate);
        AssertEqual("child id not equal", info.eventType, fromByteTest.eventType);
        AssertEqual( "child name not equal", info.markType,fromByteTest.markType);
        AssertEqual("child id not equal", info.eventBackGroundName, fromByteTest.eventBackGroundName);
    }

    private void AssertEqual(string msg, object expected, object actual) {
        // Equals is called on expected, so a null expected throws. Boxed ints and DateTimes
        // compare by value, and strings compare by content.
        if (!expected.Equals(actual))
        {
            Debug.LogError("assertion failed with msg " + msg + " expected " + expected + " but actual " + actual);
        }
    }

    // Update is called once per frame
    void Update () {

    }
 }

 /// <summary>
 /// Nested type with an int and a string, used both as child and as list element.
 /// </summary>
 public class TestTypeB : Serializable {

    public int id;
    public string name;
 }

 /// <summary>
 /// Root type for most tests; unlike TestTypeB it does not derive from Serializable, yet it is
 /// passed to Serializer.
 /// </summary>
 public class TestTypeValue  {

     public int tInt;
     public float tFloat;
     public string tString;
     public System.DateTime timestamp;
     public TestTypeB child;
     /// <summary>
     /// Declared as IList, so BytesToObject must supply an implementation; TestList checks its
     /// count and elements.
     /// </summary>
     public System.Collections.Generic.IList<TestTypeB> list;

 }
