/*
 * Distinguishes goods (0) from services (1) with explicit integer values.
 */
using UnityEngine;

public enum GoodOrService
{
    Goods = 0,
    Services = 1

}
