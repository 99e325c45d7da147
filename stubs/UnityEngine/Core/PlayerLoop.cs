// Stand-in for Unity's player loop (the engine can't be had here): the live objects, the order of the magic methods
// (Awake/OnEnable when added or activated, Start before the first Update, FixedUpdate, Update, Invoke, coroutines,
// end of frame, OnDisable/OnDestroy), destruction at the end of the frame and the loading of scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		private const double Epsilon = 1e-6;

		private sealed class Magic
		{
			public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy, OnApplicationQuit;
		}

		private sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Name;
			public MethodInfo Method;
			public double Time;
			public double Repeat;
			public bool Cancelled;
		}

		private struct PendingDestroy
		{
			public Object Target;
			public double Time;
		}

		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();
		private static readonly List<MonoBehaviour> s_Deferred = new List<MonoBehaviour>();
		private static readonly List<KeyValuePair<string, Type[][]>> s_Scenes = new List<KeyValuePair<string, Type[][]>>();
		private static readonly Dictionary<Type, Magic> s_Magic = new Dictionary<Type, Magic>();

		private static int s_DeferDepth;
		private static bool s_InFrame;
		private static string s_PendingLoad;
		internal static bool s_QuitRequested;

		internal static readonly Assembly EngineAssembly = typeof(Object).Assembly;

		#region Registry

		internal static void Register(GameObject go)
		{
			s_GameObjects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
		}

		internal static List<GameObject> LiveGameObjects()
		{
			List<GameObject> live = new List<GameObject>(s_GameObjects.Count);
			foreach (GameObject go in s_GameObjects)
				if (!go.m_Destroyed)
					live.Add(go);
			return live;
		}

		// Roots in the order they were made, each followed by its children (depth first, sibling order).
		internal static List<GameObject> HierarchyOrder()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in LiveGameObjects())
				if (go.transform.m_Parent == null)
					AddTree(go, list);
			return list;
		}

		private static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.m_Children.ToArray())
				AddTree(child.m_GameObject, list);
		}

		internal static IEnumerable<Component> AllComponents(bool includeInactive)
		{
			foreach (GameObject go in LiveGameObjects())
			{
				if (!includeInactive && !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed)
						yield return c;
			}
		}

		// The first live component of that type (FindObjectOfType); objects about to be destroyed don't count.
		internal static Component FindComponent(Type type, Component exclude, bool includeInactive)
		{
			foreach (Component c in AllComponents(includeInactive))
				if (c != exclude && type.IsInstanceOfType(c) && !c.m_GameObject.m_DestroyScheduled)
					return c;
			return null;
		}

		private static void Compact()
		{
			s_GameObjects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Finished);
			s_Invokes.RemoveAll(e => e.Cancelled);
		}

		#endregion

		#region Components and activation

		internal static bool CanAdd(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
				&& type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			return AddComponent(go, type, true);
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return go.transform;
			if (!CanAdd(type))
			{
				Debug.LogError("AddComponent: '" + type.Name + "' is not a component type that can be added.");
				return null;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return c;
			s_Behaviours.Add(mb);
			BeginDefer();
			try
			{
				Defer(mb);
				if (fill)
					Inspector.Fill(mb);
			}
			finally
			{
				EndDefer();
			}
			return c;
		}

		// While a scene, a component with its filled fields or a copy is being built, Awake/OnEnable wait
		// until the whole of it exists (as Unity deserializes a scene or prefab before calling them).
		internal static void BeginDefer()
		{
			s_DeferDepth++;
		}

		internal static void Defer(MonoBehaviour mb)
		{
			mb.m_ActivationDeferred = true;
			s_Deferred.Add(mb);
		}

		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0)
				return;
			s_DeferDepth = 0;
			while (s_Deferred.Count > 0)
			{
				MonoBehaviour[] batch = s_Deferred.ToArray();
				s_Deferred.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_ActivationDeferred = false;
					UpdateActiveState(mb);
				}
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable calls in line with its GameObject's activity and its enabled flag.
		internal static void UpdateActiveState(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.m_ActivationDeferred || mb.m_GameObject == null)
				return;
			GameObject go = mb.m_GameObject;
			bool active = go.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, GetMagic(mb).Awake);
				if (mb.m_Destroyed)
					return;
				active = go.activeInHierarchy;
			}
			bool shouldRun = active && mb.m_Enabled && mb.m_Awoken;
			if (shouldRun && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				if (!mb.m_Started && !mb.m_StartQueued)
				{
					mb.m_StartQueued = true;
					s_StartQueue.Add(mb);
				}
				Call(mb, GetMagic(mb).OnEnable);
			}
			else if (!shouldRun && mb.m_EnableCalled)
			{
				mb.m_EnableCalled = false;
				Call(mb, GetMagic(mb).OnDisable);
			}
			if (!go.activeInHierarchy)
				StopCoroutines(mb, c => true);
		}

		internal static void UpdateActiveStateTree(GameObject root)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(root, list);
			foreach (MonoBehaviour mb in list)
				UpdateActiveState(mb);
		}

		private static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_Components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed)
					list.Add(mb);
			}
			foreach (Transform child in go.transform.m_Children)
				CollectBehaviours(child.m_GameObject, list);
		}

		#endregion

		#region Magic methods

		private static Magic GetMagic(MonoBehaviour mb)
		{
			Type type = mb.GetType();
			Magic magic;
			if (!s_Magic.TryGetValue(type, out magic))
			{
				magic = new Magic
				{
					Awake = FindMethod(type, "Awake"),
					OnEnable = FindMethod(type, "OnEnable"),
					Start = FindMethod(type, "Start"),
					FixedUpdate = FindMethod(type, "FixedUpdate"),
					Update = FindMethod(type, "Update"),
					OnDisable = FindMethod(type, "OnDisable"),
					OnDestroy = FindMethod(type, "OnDestroy"),
					OnApplicationQuit = FindMethod(type, "OnApplicationQuit"),
				};
				s_Magic[type] = magic;
			}
			return magic;
		}

		// A parameterless instance method of any access, declared on the type or a base below MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo mi = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
					null, Type.EmptyTypes, null);
				if (mi != null)
					return mi;
			}
			return null;
		}

		// Exceptions are printed (as Unity's console does) and the loop goes on.
		private static object Call(MonoBehaviour mb, MethodInfo method)
		{
			if (method == null)
				return null;
			try
			{
				return method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour mb, string methodName)
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
				return null;
			return Call(mb, method) as IEnumerator;
		}

		#endregion

		#region Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(c);
			Step(c);
			return c;
		}

		// Runs the routine to its next yield and notes what it waits for.
		private static void Step(Coroutine c)
		{
			while (!c.m_Finished)
			{
				bool more;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop(c);
					return;
				}
				if (c.m_Finished)
					return;
				if (!more)
				{
					c.m_Finished = true;
					return;
				}
				object yielded = c.m_Routine.Current;
				c.m_YieldFrame = Time.s_FrameCount;
				c.m_ResumeTime = double.MinValue;
				c.m_EndOfFrame = false;
				c.m_WaitingFor = null;
				c.m_Nested = null;
				WaitForSeconds seconds = yielded as WaitForSeconds;
				Coroutine other = yielded as Coroutine;
				IEnumerator nested = yielded as IEnumerator;
				if (seconds != null)
					c.m_ResumeTime = Time.s_Time + seconds.m_Seconds;
				else if (yielded is WaitForEndOfFrame)
					c.m_EndOfFrame = true;
				else if (other != null)
				{
					if (other.m_Finished)
						continue;
					c.m_WaitingFor = other;
				}
				else if (nested != null)
				{
					Coroutine child = new Coroutine { m_Owner = c.m_Owner, m_Routine = nested };
					s_Coroutines.Add(child);
					Step(child);
					if (child.m_Finished)
						continue;
					c.m_Nested = child;
					c.m_WaitingFor = child;
				}
				return;
			}
		}

		private static void Stop(Coroutine c)
		{
			c.m_Finished = true;
			if (c.m_Nested != null)
				Stop(c.m_Nested);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)owner && !c.m_Finished && match(c))
					Stop(c);
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Finished || c.m_EndOfFrame)
					continue;
				if (c.m_Owner.m_Destroyed)
				{
					Stop(c);
					continue;
				}
				if (c.m_WaitingFor != null)
				{
					if (c.m_WaitingFor.m_Finished)
						Step(c);
					continue;
				}
				if (c.m_YieldFrame < Time.s_FrameCount && Time.s_Time + Epsilon >= c.m_ResumeTime)
					Step(c);
			}
			// A routine whose awaited routine finished later in this pass goes on in this frame too.
			bool resumed = true;
			while (resumed)
			{
				resumed = false;
				foreach (Coroutine c in s_Coroutines.ToArray())
				{
					if (!c.m_Finished && c.m_WaitingFor != null && c.m_WaitingFor.m_Finished && !c.m_Owner.m_Destroyed)
					{
						Step(c);
						resumed = true;
					}
				}
			}
		}

		private static void RunEndOfFrameCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Finished || !c.m_EndOfFrame)
					continue;
				c.m_EndOfFrame = false;
				if (c.m_Owner.m_Destroyed)
					Stop(c);
				else
					Step(c);
			}
		}

		#endregion

		#region Invoke

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			MethodInfo method = FindMethod(owner.GetType(), methodName);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeEntry
			{
				Owner = owner,
				Name = methodName,
				Method = method,
				Time = Time.s_Time + time,
				Repeat = repeatRate < 0f ? -1.0 : Math.Max(repeatRate, 0.00001),
			});
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (e.Owner == (object)owner && (methodName == null || e.Name == methodName))
					e.Cancelled = true;
		}

		// Each due call runs once a frame at most.
		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.Cancelled)
					continue;
				if (e.Owner.m_Destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (Time.s_Time + Epsilon < e.Time)
					continue;
				if (e.Repeat < 0)
					e.Cancelled = true;
				else
					e.Time += e.Repeat;
				Call(e.Owner, e.Method);
			}
		}

		#endregion

		#region Destroy

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null && t <= 0f)
			{
				if (go.m_DestroyScheduled)
					return;
				go.m_DestroyScheduled = true;
			}
			s_PendingDestroys.Add(new PendingDestroy { Target = obj, Time = Time.s_Time + t });
		}

		private static void RunPendingDestroys()
		{
			if (s_PendingDestroys.Count == 0)
				return;
			PendingDestroy[] pending = s_PendingDestroys.ToArray();
			s_PendingDestroys.Clear();
			foreach (PendingDestroy p in pending)
			{
				if (Time.s_Time + Epsilon >= p.Time)
					DestroyNow(p.Target);
				else
					s_PendingDestroys.Add(p);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
				DestroyGameObject(go);
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (component != null)
				DestroyComponent(component);
			else
				obj.m_Destroyed = true;
		}

		private static void DestroyGameObject(GameObject root)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			CollectBehaviours(root, behaviours);
			root.m_DestroyScheduled = true;
			foreach (MonoBehaviour mb in behaviours)
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Call(mb, GetMagic(mb).OnDisable);
				}
			}
			foreach (MonoBehaviour mb in behaviours)
			{
				StopCoroutines(mb, c => true);
				CancelInvokes(mb, null);
				if (mb.m_Awoken && !mb.m_Destroyed)
					Call(mb, GetMagic(mb).OnDestroy);
			}
			if (root.m_Destroyed)
				return;
			Transform parent = root.transform.m_Parent;
			if (parent != null)
				parent.m_Children.Remove(root.transform);
			MarkDestroyed(root);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			go.m_DestroyScheduled = true;
			foreach (Component c in go.m_Components)
				c.m_Destroyed = true;
			foreach (Transform child in go.transform.m_Children)
				MarkDestroyed(child.m_GameObject);
		}

		private static void DestroyComponent(Component component)
		{
			MonoBehaviour mb = component as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Call(mb, GetMagic(mb).OnDisable);
				}
				StopCoroutines(mb, c => true);
				CancelInvokes(mb, null);
				if (mb.m_Awoken && !mb.m_Destroyed)
					Call(mb, GetMagic(mb).OnDestroy);
			}
			if (component.m_GameObject != null)
				component.m_GameObject.m_Components.Remove(component);
			component.m_Destroyed = true;
		}

		#endregion

		#region Scenes

		internal static void RegisterScene(string name, Type[][] roots)
		{
			for (int i = 0; i < s_Scenes.Count; i++)
			{
				if (s_Scenes[i].Key == name)
				{
					s_Scenes[i] = new KeyValuePair<string, Type[][]>(name, roots);
					return;
				}
			}
			s_Scenes.Add(new KeyValuePair<string, Type[][]>(name, roots));
		}

		internal static string SceneName(int index)
		{
			if (index < 0 || index >= s_Scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			return s_Scenes[index].Key;
		}

		internal static void RequestLoad(string name)
		{
			if (name != null)
				s_PendingLoad = name;
		}

		internal static bool InFrame { get { return s_InFrame; } }

		internal static void LoadNowInstead(string name)
		{
			s_PendingLoad = null;
			LoadNow(name);
		}

		private static void RunPendingLoad()
		{
			while (s_PendingLoad != null)
			{
				string name = s_PendingLoad;
				s_PendingLoad = null;
				LoadNow(name);
			}
		}

		// Destroys the scene's objects (not the DontDestroyOnLoad ones), then makes one root GameObject per registered
		// root, holding its component types; all fields are filled before any Awake runs. Start comes on the next frame.
		internal static void LoadNow(string name)
		{
			int index = s_Scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			RunPendingDestroys();
			foreach (GameObject go in LiveGameObjects())
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroyOnLoad)
					DestroyGameObject(go);
			Compact();
			Application.s_LoadedLevelName = name;
			Application.s_LoadedLevel = index;

			BeginDefer();
			try
			{
				List<MonoBehaviour> roots = new List<MonoBehaviour>();
				foreach (Type[] root in s_Scenes[index].Value)
				{
					// Unity builds a scene from its saved objects; here each registered type list
					// becomes one new GameObject, named after the list's first type, with fields
					// set only by Inspector.Fill.
					GameObject go = new GameObject(root[0].Name);
					foreach (Type type in root)
					{
						try
						{
							MonoBehaviour mb = AddComponent(go, type, false) as MonoBehaviour;
							if (mb != null)
								roots.Add(mb);
						}
						catch (TargetInvocationException e)
						{
							Debug.LogException(e.InnerException ?? e);
						}
					}
				}
				foreach (MonoBehaviour mb in roots)
					Inspector.Fill(mb);
			}
			finally
			{
				EndDefer();
			}
		}

		#endregion

		#region Frame

		internal static void RunFrame()
		{
			if (s_QuitRequested)
				return;
			if (s_InFrame)
			{
				Debug.LogError("RunFrame can't be called from inside a frame.");
				return;
			}
			s_InFrame = true;
			try
			{
				RunPendingLoad();
				RunPendingDestroys();
				// Unlike Unity, which moves time by the real time a frame took, Time.Advance moves
				// it by a fixed 1/30 s each frame, so WaitForSeconds and Invoke delays count
				// frames of that size.
				Time.Advance();
				RunStarts();
				// Unlike Unity, which runs FixedUpdate zero, one or several times a frame to keep
				// up with fixed time, this runs it exactly once each frame, before Update.
				RunUpdates(true);
				RunUpdates(false);
				RunInvokes();
				RunCoroutines();
				RunEndOfFrameCoroutines();
				RunPendingDestroys();
				RunPendingLoad();
			}
			finally
			{
				s_InFrame = false;
			}
			Compact();
		}

		private static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				MonoBehaviour[] batch = s_StartQueue.ToArray();
				s_StartQueue.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.m_StartQueued = false;
					if (mb.m_Destroyed || !mb.m_EnableCalled || mb.m_Started)
						continue;
					mb.m_Started = true;
					IEnumerator routine = Call(mb, GetMagic(mb).Start) as IEnumerator;
					if (routine != null)
						StartCoroutine(mb, routine, null);
				}
			}
		}

		private static void RunUpdates(bool fixedUpdate)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnableCalled)
					continue;
				Magic magic = GetMagic(mb);
				Call(mb, fixedUpdate ? magic.FixedUpdate : magic.Update);
			}
		}

		internal static void Quit()
		{
			if (s_QuitRequested)
				return;
			s_QuitRequested = true;
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed)
					Call(mb, GetMagic(mb).OnApplicationQuit);
			PlayerPrefs.Save();
		}

		// Forgets everything: objects (DontDestroyOnLoad ones too, without calling their OnDestroy), scenes, time, quit.
		internal static void Reset()
		{
			foreach (GameObject go in s_GameObjects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components)
					c.m_Destroyed = true;
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			s_Deferred.Clear();
			s_Scenes.Clear();
			Inspector.ClearRegistrations();
			s_DeferDepth = 0;
			s_InFrame = false;
			s_PendingLoad = null;
			s_QuitRequested = false;
			Time.Reset();
			Application.s_LoadedLevelName = string.Empty;
			Application.s_LoadedLevel = 0;
		}

		#endregion
	}
}
