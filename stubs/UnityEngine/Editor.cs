// Stand-in for the editor helpers (UnityEditor.Events) that the scene code uses to add the persistent
// listeners the inspector would hold: a target object, a method name and an optional int argument.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEventBase unityEvent, UnityAction call) =>
            Add(unityEvent, call, false, 0);

        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) =>
            Add(unityEvent, call, true, argument);

        static void Add(UnityEventBase unityEvent, Delegate call, bool hasInt, int argument)
        {
            if (!(call.Target is UnityEngine.Object target)) throw new ArgumentException("A persistent listener needs a method of an object");
            unityEvent.m_PersistentCalls.Add(new PersistentCall { target = target, methodName = call.Method.Name, hasIntArgument = hasInt, intArgument = argument });
        }
    }
}
