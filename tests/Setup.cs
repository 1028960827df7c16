using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test starts on a fresh engine and an empty data folder.</summary>
    public abstract class EngineTest
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());

        protected EngineTest()
        {
            UnityEngine.Engine.Reset();
            UnityEngine.Engine.DataPath = DataDir;
            AdNetwork.Fill = true;
        }

        /// <summary>Starts the game with the policy accepted.</summary>
        protected void StartGame()
        {
            UnityEngine.PlayerPrefs.SetInt("PolicyDate", 1);
            Example.Host.Start(DataDir);
        }
    }
}
