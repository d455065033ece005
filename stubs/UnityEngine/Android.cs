// Engine stand-in: the Android bridges. They stand for the device: no Java runs here.
namespace UnityEngine
{
    /// <summary> A C# object Java calls through the named Java interface. </summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }
    }
}
