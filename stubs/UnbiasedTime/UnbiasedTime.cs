// Stand-in for UnbiasedTime, the cheat-proof clock plug-in: the machine's clock when the engine
// started plus the engine time since, so it moves with the frames.
using System;
using UnityEngine;

public class UnbiasedTime
{
    private static UnbiasedTime instance;

    public static UnbiasedTime Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UnbiasedTime();
            }
            return instance;
        }
    }

    public DateTime Now()
    {
        return Engine.startClock.AddSeconds(Engine.time);
    }
}
