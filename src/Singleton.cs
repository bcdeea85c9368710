/*
 * On first getInstance access, lazily creates one shared instance of T through its parameterless
 * constructor.
 */
using UnityEngine;
public class Singleton <T> where T :class,new()
{
    static T _instance;
    public static T getInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

}
