// Stand-in for the engine's Java bridge (AndroidJavaObject, AndroidJavaClass). There is no Java here:
// calls do nothing and static fields read as their default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void CallStatic(string methodName, params object[] args) { }

        public FieldType GetStatic<FieldType>(string fieldName) => default(FieldType);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
