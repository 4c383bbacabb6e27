using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the host's scene with Random seeded, and reads the scripts' own private state.
/// </summary>
static class Play
{
    public static void Load()
    {
        Random.InitState(1);
        QualitySettings.activeColorSpace = ColorSpace.Gamma;
        Program.LoadScene();
    }

    public static T Field<T>(object obj, string name)
    {
        return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
    }

    public static Transform Helicopter { get { return GameObject.FindWithTag("Player").transform; } }

    /// <summary>
    /// Puts the helicopter over a cell, at rest.
    /// </summary>
    public static void Hover(float x, float z)
    {
        Helicopter.position = new Vector3(x, 5, z);
        Helicopter.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
