/*
 * Lists two app distribution variants with explicit integer values.
 */
using UnityEngine;


    public enum AppType
    {
        GooglePlay_iOsFree = 0,
        Amazon_iOsFull = 1,
    }
