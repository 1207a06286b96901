// Stand-in for UnityEngine.AndroidJavaObject, holding an android.media.MediaPlayer's state: data
// source, playing or paused, position and volume. Start, pause and seekTo are printed with the source.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public readonly string className;
        public string dataSource;
        public bool isPlaying;
        public int position;
        public float volume = 1f;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            // Unlisted method names are ignored, where Unity calls into Java and throws when the
            // method does not exist.
            switch (methodName)
            {
                case "setDataSource": dataSource = (string)args[0]; break;
                case "start": isPlaying = true; Print(methodName); break;
                case "pause": isPlaying = false; Print(methodName); break;
                case "seekTo": position = (int)args[0]; Print(methodName + " " + position); break;
                case "setVolume": volume = (float)args[0]; break;
            }
        }

        void Print(string call)
        {
            Debug.Log("MediaPlayer " + call + ": " + dataSource);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            object result = methodName == "isPlaying" ? isPlaying : (object)null;
            return (T)result;
        }
    }
}
