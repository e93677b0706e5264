using System;

/// <summary>
/// One row of Table/CatData: a cat level with its name id, coins per second, shop price and exp.
/// </summary>
[Serializable]
public class CatData
{
    public int ID;
    public int Name;
    public float Earn;
    public float Cost;
    public float Exp;
}
