// Stand-in for FMOD's Unity integration: there is no audio device here, so a one-shot event
// prints its path.
using System;

namespace FMODUnity
{
    public class EventRefAttribute : Attribute
    {
    }

    public static class RuntimeManager
    {
        public static void PlayOneShot(string path)
        {
            Console.WriteLine("Sound: " + path);
        }
    }
}
