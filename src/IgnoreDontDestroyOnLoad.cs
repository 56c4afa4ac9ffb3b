/*
 * Subclasses calling DontDestroyOnLoad unqualified reach this empty method, not Unity's static
 * one.
 */
using System;
using UnityEngine;

public class IgnoreDontDestroyOnLoad : MonoBehaviour
{
    protected void DontDestroyOnLoad(UnityEngine.Object obj)
    {
        
    }    
}
