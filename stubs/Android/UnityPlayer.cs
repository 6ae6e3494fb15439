// Plain stand-in for the Android host app (not its code): the activity that the game reaches
// through com.unity3d.player.UnityPlayer.currentActivity, with the methods the scripts call by name.
using System;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        /// <summary>Set once quitGame has finished the activity; the program ends then.</summary>
        public bool finished;

        public void startGame() => Console.WriteLine("activity: startGame called");

        public void quitGame()
        {
            Console.WriteLine("activity: quitGame called");
            finished = true;
        }
    }
}
