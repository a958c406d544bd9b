using UnityEngine;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;

// The host's part: loads the scene, runs its frames in real time and, for each typed line, clicks
// the active scene object of that name, as the engine does for a mouse click. Runs until its input
// ends.
public static class Program {
	
	public static void Main(){
		ConcurrentQueue<string> clicks = new ConcurrentQueue<string>();
		bool inputEnded = false;
		new Thread(() => {
			string line;
			while((line = Console.ReadLine()) != null)
				clicks.Enqueue(line.Trim());
			inputEnded = true;
		}){IsBackground = true}.Start();
		
		Scene.Load();
		Stopwatch clock = Stopwatch.StartNew();
		double last = 0;
		
		while(!inputEnded || !clicks.IsEmpty){
			Thread.Sleep(10);
			double now = clock.Elapsed.TotalSeconds;
			Engine.Frame((float)(now - last));
			last = now;
			
			string name;
			while(clicks.TryDequeue(out name)){
				GameObject target = Engine.objects.FirstOrDefault(o => o.active && o.name == name);
				if(target != null)
					target.SendMessage("OnMouseDown", null);
				else if(name != string.Empty)
					Console.WriteLine("No active object named \""+name+"\"");
			}
		}
	}
}
