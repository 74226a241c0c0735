// Each test starts a run of its own on the engine's stand-in: no scene, empty PlayerPrefs kept in
// memory, a fixed random seed and an unpaid store.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : System.IDisposable
{
    protected EngineTest()
    {
        EngineHost.NewRun();
        Random.InitState(1);
        Store.Billing.Paid = false;
    }

    public void Dispose()
    {
        EngineHost.UnloadScene();
    }
}
