/*
 * Minimal observer subject plus the achievement counters that the observers read.
 */
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public abstract class Subject
{
    IList<Observer> observers = new List<Observer>();

    protected Subject()
    {

    }

    public void Attach(Observer observer)
    {
        observers.Add(observer);
    }

    public void Detach(Observer observer)
    {
        observers.Remove(observer);
    }

    public void DetachAll()
    {
        observers.Clear();
    }

    /// <summary>
    /// Index is the position in attach order, not an achievement id, so Notify(0) updates whichever
    /// observer was attached first; an index past the end throws.
    /// </summary>
    public void Notify(int index)
    {
        observers[index].Update();
    }
}


public class SubjectAchievement : Subject
{
    public int ReachLevel = 1;
    public int ReachCatLevel = 1;
    public int TapBox;
    public int BuyCatTimes;
    public int OpenBoxes;
    public int FuseTimes;
}
