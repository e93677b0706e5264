using System;

[Serializable]
public class HDailySignData
{
    public int day;
    public int reward;
    public string title;
}

[Serializable]
public class HAllDailySignData
{
    public HDailySignData[] all;
}

[Serializable]
public class HDailySignState
{
    public int day;
    public int time;
}
