// Stands in for the phone's com.unity3d.player.UnityPlayer: the current activity, and UnitySendMessage, which answers the game on a later frame through GameObject.SendMessage.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        static readonly List<(int frame, string objectName, string methodName, string message)> pending = new List<(int, string, string, string)>();

        static UnityPlayer()
        {
            Engine.OnFrame += Deliver;
            Engine.OnReset += pending.Clear;
        }

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            pending.Add((Engine.FrameCount, objectName, methodName, message));
        }

        static void Deliver(float deltaTime)
        {
            foreach (var m in pending.ToArray())
            {
                // The copy and the Remove check let handlers add messages, or a reset clear them,
                // mid-loop; messages sent this frame wait for the next.
                if (m.frame >= Engine.FrameCount || !pending.Remove(m))
                {
                    continue;
                }
                GameObject go = GameObject.Find(m.objectName);
                if (go == null)
                {
                    Debug.Log("SendMessage: object " + m.objectName + " not found!");
                    continue;
                }
                go.SendMessage(m.methodName, m.message);
            }
        }
    }
}
