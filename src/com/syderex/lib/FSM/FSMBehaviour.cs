using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace com.syderex.lib.FSM
{
    /// <summary>
    /// A state machine on a MonoBehaviour. For each state S the subclass may define S_Enter (void,
    /// or IEnumerator to run as a coroutine), S_Update (run once a frame after the component's own
    /// Update) and S_Exit.
    /// </summary>
    public class FSMBehaviour : MonoBehaviour
    {
        Dictionary<Enum, MethodInfo[]> stateMethods;
        Enum curState;
        Coroutine enterRoutine;
        Coroutine updateRoutine;

        /// <summary>
        /// Finds the Enter, Update and Exit methods of every value of T.
        /// </summary>
        protected void FSMInit<T>() where T : Enum
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            stateMethods = new Dictionary<Enum, MethodInfo[]>();
            foreach (Enum state in Enum.GetValues(typeof(T)))
            {
                stateMethods[state] = new[] { GetType().GetMethod(state + "_Enter", flags),
                    GetType().GetMethod(state + "_Update", flags), GetType().GetMethod(state + "_Exit", flags) };
            }
            if (updateRoutine == null)
            {
                updateRoutine = StartCoroutine(UpdateState());
            }
        }

        /// <summary>
        /// Runs the old state's Exit, stops the coroutine of its Enter, then runs the new Enter.
        /// </summary>
        protected void FSMChangeState(Enum newState)
        {
            if (curState != null)
            {
                CallStateMethod(curState, 2);
            }
            StopCoroutine(enterRoutine);
            curState = newState;
            if (CallStateMethod(newState, 0) is IEnumerator routine)
            {
                enterRoutine = StartCoroutine(routine);
            }
        }

        public dynamic FSMGetState()
        {
            return curState;
        }

        object CallStateMethod(Enum state, int index)
        {
            MethodInfo method = stateMethods[state][index];
            return method == null ? null : method.Invoke(this, null);
        }

        IEnumerator UpdateState()
        {
            while (true)
            {
                yield return null;
                if (curState != null)
                {
                    CallStateMethod(curState, 1);
                }
            }
        }
    }
}
