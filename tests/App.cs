using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//runs the example as its own process in a working folder of its own, the commands typed on its standard input
public static class App
{
	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "360touch-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	public static string[] Run(params string[] commands)
	{
		return RunIn(NewFolder(), commands);
	}

	//what the app printed at start, then what each command printed
	public static string[] RunIn(string folder, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\"")
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false
		};
		using Process process = Process.Start(start);
		process.StandardInput.Write(string.Join("\n", commands) + "\n");
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		Assert.True(process.WaitForExit(60000));
		string[] answers = new string[commands.Length + 1];
		string[] parts = ("\n" + output).Split("\n> ");
		for (int i = 0; i < answers.Length; i++) answers[i] = i < parts.Length ? parts[i] : "";
		return answers;
	}
}
