using System;
using System.Collections.Generic;
using System.Threading;

namespace Synchronization
{
	internal class SingleInstanceGate
	{
		/// <summary>
		/// Returns one shared gate per name; repeated calls with the same name get the same
		/// instance.
		/// </summary>
		public static SingleInstanceGate Get(string name)
		{
			lock (SingleInstanceGate.gates)
			{
				if (SingleInstanceGate.gates.ContainsKey(name))
				{
					return SingleInstanceGate.gates[name];
				}
				SingleInstanceGate gate = new SingleInstanceGate(name);
				SingleInstanceGate.gates[name] = gate;
				return gate;
			}
		}

		private SingleInstanceGate(string name)
		{
			this.actions = new Dictionary<string, Action>();
			this.name = name;
		}

		public void Register(Action action, string key)
		{
			Dictionary<string, Action> actions = this.actions;
			lock (actions)
			{
				// Once the semaphore was released, a late registration runs at once and is still
				// stored under its key.
				if (this.isDone)
				{
					action();
				}
				this.actions[key] = action;
			}
			// Only the first caller blocks here, waiting on the named system-wide semaphore
			// created with count zero; later callers return immediately.
			if (!this.isWaiting)
			{
				this.isWaiting = true;
				Semaphore semaphore = new Semaphore(0, 1, this.name);
				semaphore.WaitOne();
				this.isDone = true;
				Dictionary<string, Action> registeredActions = this.actions;
				lock (registeredActions)
				{
					// Runs every action registered so far, keeping only the last one per key.
					foreach (Action registered in this.actions.Values)
					{
						registered();
					}
				}
			}
		}

		public bool IsDone()
		{
			return this.isDone;
		}

		private static Dictionary<string, SingleInstanceGate> gates = new Dictionary<string, SingleInstanceGate>();

		private string name;

		private bool isWaiting;

		private Dictionary<string, Action> actions;

		private bool isDone;
	}
}
