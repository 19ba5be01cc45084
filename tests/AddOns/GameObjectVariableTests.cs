/*
 * Tests GameObjectVariableSetter, which stores a referenced GameObject in a GameObjectVariable
 * asset, and AssignGameObjectVariable, which on Start or OnEnable passes the stored object on
 * through its found events or fires its null event. Assign attaches the latter and records every
 * event in one shared list, so the assertions check both what fired and in what order.
 */
using System.Collections.Generic;
using Framework.VR.WithDependencies.SOArchitecture.Variables;
using ScriptableObjectArchitecture;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests.AddOns
{
    public class GameObjectVariableTests : EngineTest
    {
        private readonly List<object> _heard = new List<object>();

        private AssignGameObjectVariable Assign(GameObject go, GameObjectVariable variable, bool onStart, bool onEnable)
        {
            var assign = Add<AssignGameObjectVariable>(go, ("_objectVariable", variable), ("_checkOnStart", onStart), ("_checkOnEnable", onEnable));
            Get<UnityEvent<GameObject>>(assign, "_onGameObjectFound").AddListener(_heard.Add);
            Get<UnityEvent<Transform>>(assign, "_onTransformFound").AddListener(_heard.Add);
            Get<UnityEvent>(assign, "_onObjectNull").AddListener(() => _heard.Add("null"));
            return assign;
        }

        [Fact]
        public void SetterStoresTheObjectAtStartAndAssignHandsItOnWhenEnabled()
        {
            var variable = Asset<GameObjectVariable>();
            var player = new GameObject("player");
            Add<GameObjectVariableSetter>(new GameObject("setter"), ("_gameobjectVariable", variable),
                ("_referencedGameobject", player), ("_setOnStart", true));
            var user = new GameObject("user");
            // The user is inactive, so its OnEnable check waits for SetActive(true), after the
            // setter's Start has stored the player.
            user.SetActive(false);
            Assign(user, variable, false, true);

            // Before the first frame Start has not run, so the variable is still empty.
            Assert.Null(variable.Value);
            Engine.Step();
            Assert.Same(player, variable.Value);
            user.SetActive(true);

            Assert.Equal(new object[] { player, player.transform }, _heard);
        }

        [Fact]
        public void SetterOnEnableRunsBeforeStartChecksAndAnEmptyVariableFiresTheNullEvent()
        {
            var variable = Asset<GameObjectVariable>();
            var player = new GameObject("player");
            // A missing variable and an empty one each give one null event at Start.
            Assign(new GameObject("unassigned"), null, true, false);
            Assign(new GameObject("empty"), Asset<GameObjectVariable>(), true, false);
            // Inside the load the user's Assign is added before the setter, yet it finds the
            // player, because the setter fills the variable in OnEnable, which runs before the
            // Start checks.
            Engine.Load(() =>
            {
                Assign(new GameObject("user"), variable, true, false);
                Add<GameObjectVariableSetter>(new GameObject("setter"), ("_gameobjectVariable", variable),
                    ("_referencedGameobject", player), ("_setOnEnable", true));
            });

            Engine.Step();

            Assert.Equal(new object[] { "null", "null", player, player.transform }, _heard);
        }
    }
}
