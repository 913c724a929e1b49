/*
 * Serializable session record holding an integer Id and a RandomString value.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Operations
{
    [System.Serializable]
    public class SessionInfo
    {
        public int Id;
        public string RandomString;

    }

}
