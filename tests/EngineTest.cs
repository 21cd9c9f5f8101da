using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with temporary data and persistent folders, and a check after
/// the test that the engine logged no exception.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "story-tests", Guid.NewGuid().ToString("N"));
    protected string DataPath => Path.Combine(Root, "data");
    protected string PersistentPath => Path.Combine(Root, "persistent");

    protected EngineTest()
    {
        Directory.CreateDirectory(DataPath);
        Engine.Reset(DataPath, PersistentPath, "1.0.0.14", scene => { });
    }

    public virtual void Dispose()
    {
        int exceptions = Engine.ExceptionCount;
        Engine.Reset(DataPath, PersistentPath, "1.0.0.14", scene => { });
        Directory.Delete(Root, true);
        Assert.Equal(0, exceptions);
    }
}
