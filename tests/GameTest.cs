using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine with its data and save folders in a temporary directory.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string m_Temp;

	protected GameTest()
	{
		m_Temp = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(m_Temp, "Resources"));
		Host.DataPath = m_Temp;
		Host.PersistentDataPath = Path.Combine(m_Temp, "persistent");
		Host.Reset();
		UnityEngine.Random.seed = 1;
	}

	/// <summary>Writes a file that Resources.Load finds under the given path (no extension).</summary>
	protected void PutResource(string i_Path, byte[] i_Bytes)
	{
		string l_File = Path.Combine(m_Temp, "Resources", i_Path + ".bytes");
		Directory.CreateDirectory(Path.GetDirectoryName(l_File));
		File.WriteAllBytes(l_File, i_Bytes);
	}

	public virtual void Dispose()
	{
		Host.Reset();
		Directory.Delete(m_Temp, true);
	}
}
