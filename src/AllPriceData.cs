/*
 * Wraps an array of PriceData rows in one serializable object.
 */
using System;

[Serializable]
public class AllPriceData
{
    public PriceData[] PriceData;
}
