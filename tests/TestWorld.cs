/*
 * Gives each test a fresh engine by resetting the engine loop and deleting player preferences, and
 * steps frames at a fixed delta.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//每个测试从空的引擎开始
public class TestWorld
{
    public TestWorld()
    {
        EngineLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    public static void Step(int _frames, float _delta = 1f / 60)
    {
        for (int i = 0; i < _frames; i++)
        {
            EngineLoop.Step(_delta);
        }
    }
}
