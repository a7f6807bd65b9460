using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The development tools as the engine runs them: Ctrl's OnGUI Restart button reloads the first scene.
/// </summary>
[Collection("Engine")]
public class DevSceneTests
{
    [Fact]
    public void CtrlRestartButtonReloadsTheFirstScene()
    {
        Engine.RegisterScene((int)SceneName.Opening, "Opening", new[] { new KeyValuePair<string, Type[]>("First", new Type[0]) });
        Engine.RegisterScene((int)SceneName.Simple, "Simple", new[] { new KeyValuePair<string, Type[]>("Ctrl", new[] { typeof(Ctrl) }) });
        Engine.LoadScene("Simple");
        Engine.Frame();
        var ctrl = Array.Find(Engine.RootObjects(), go => go.name == "Ctrl");
        Assert.Equal(new[] { "Restart" }, Engine.GuiTexts(ctrl));

        Assert.True(Engine.PressGui("Restart"));
        Engine.Frame();
        Engine.Frame();

        Assert.Equal("Opening", Application.loadedLevelName);
    }
}
