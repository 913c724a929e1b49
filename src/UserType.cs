/*
 * User roles numbered 0 to 3; default(UserType) is SmallSaler.
 */
using UnityEngine;

public enum UserType
{
    SmallSaler = 0,
    SubSmallSaler = 1,
    WholeSaler = 2,
    SimServer  = 3
}
