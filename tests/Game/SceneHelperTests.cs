/*
 * Tests small scene components on bare game objects, setting their serialized fields through Add
 * and advancing time with Engine.Run or Engine.Step. Body builds a 2D box collider at a given x,
 * so the contact tests can start objects apart and then move them together.
 */
using System.Collections.Generic;
using ScriptableObjectArchitecture;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    public class SceneHelperTests : EngineTest
    {
        [Fact]
        public void SetActiveOrNotShowsNowOrOneSecondLater()
        {
            var canvas = new GameObject("canvas");
            canvas.SetActive(false);
            var helper = Add<SetActiveOrNot>(new GameObject("helper"), ("canva", canvas));

            // The delayed call activates the canvas between 0.9 and 1.1 s; the direct call
            // activates it at once.
            helper.SetActiveUIDelayed();
            Engine.Run(0.9f);
            Assert.False(canvas.activeSelf);
            Engine.Run(0.2f);
            Assert.True(canvas.activeSelf);

            canvas.SetActive(false);
            helper.SetActiveUI();
            Assert.True(canvas.activeSelf);
        }

        [Fact]
        public void DisableAfterTimeHidesTheListedObjects()
        {
            var a = new GameObject("a");
            var b = new GameObject("b");
            // With a disable time of 1 s, the listed objects are still active at 0.9 s and off by
            // 1.1 s.
            Add<DisableAfterTime>(new GameObject("timer"), ("disableTime", 1f), ("objectsToDisable", new List<GameObject> { a, b }));

            Engine.Run(0.9f);
            Assert.True(a.activeSelf);
            Engine.Run(0.2f);
            Assert.False(a.activeSelf);
            Assert.False(b.activeSelf);
        }

        private static GameObject Body(float x, bool trigger = false)
        {
            var go = new GameObject("body");
            go.transform.position = new Vector3(x, 0f, 0f);
            go.AddComponent<BoxCollider2D>().isTrigger = trigger;
            return go;
        }

        [Fact]
        public void OnTriggerEventRaiseRaisesOnAnyContact()
        {
            int raised = 0;
            var contact = Asset<GameEvent>();
            contact.AddListener(() => raised++);
            Add<OnTriggerEventRaise>(Body(0f, true), ("collisionEvent", contact));
            // The crate starts five units away, so the first step raises nothing; moving it onto
            // the trigger raises the event once.
            var crate = Body(5f);

            Engine.Step();
            Assert.Equal(0, raised);
            crate.transform.position = Vector3.zero;
            Engine.Run(0.05f);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void SensorBanditCountsContactsAndHidesThemWhileDisabled()
        {
            var sensor = Add<Sensor_Bandit>(Body(0f, true));
            var a = Body(5f);
            var b = Body(-5f);
            Engine.Step();
            Assert.False(sensor.State());

            // Two bodies enter and one leaves, so one contact remains and State is true. Disable
            // forces false for 0.5 s, then the count shows again, and State drops to false once
            // the last body leaves.
            a.transform.position = b.transform.position = Vector3.zero;
            Engine.Run(0.05f);
            a.transform.position = new Vector3(5f, 0f, 0f);
            Engine.Run(0.05f);
            Assert.True(sensor.State());
            sensor.Disable(0.5f);
            Assert.False(sensor.State());
            Engine.Run(0.6f);
            Assert.True(sensor.State());

            b.transform.position = new Vector3(-5f, 0f, 0f);
            Engine.Run(0.05f);
            Assert.False(sensor.State());
        }

        [Fact]
        public void DropdownSampleShowsTheSelectionOrTheError()
        {
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            var without = new GameObject("without").AddComponent<TMP_Dropdown>();
            var with = new GameObject("with").AddComponent<TMP_Dropdown>();
            var sample = Add<DropdownSample>(new GameObject("sample"), ("text", text), ("dropdownWithoutPlaceholder", without), ("dropdownWithPlaceholder", with));

            // A value of -1 on the dropdown with a placeholder counts as no selection. Otherwise
            // the text lists the dropdown without a placeholder first, then the one with it,
            // joined by " - ".
            with.value = -1;
            sample.OnButtonClick();
            Assert.Equal("Error: Please make a selection", text.text);

            with.value = 2;
            without.value = 1;
            sample.OnButtonClick();
            Assert.Equal("Selected values:\n1 - 2", text.text);
        }
    }
}
