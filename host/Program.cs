using System;
using System.Text;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Console.OutputEncoding = new UTF8Encoding(false);
		Console.InputEncoding = new UTF8Encoding(false);
		Player.Output = Console.Out;
		Host.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Host.Execute(line)) return;
		Host.Execute("quit");
	}
}
