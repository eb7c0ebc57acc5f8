// Scene builders: each creates the objects a scene's scripts look up, with their inspector values.
using UnityEngine;
using UnityEngine.StandIn;

static class Scenes
{
    public static void Register()
    {
        // The project's layer collision matrix: bullets pass through the ships of their own side.
        Physics2D.IgnoreLayers(Build.Layer("AllyBullet"), Build.Layer("AllySpaceship"));
        Physics2D.IgnoreLayers(Build.Layer("EnemyBullet"), Build.Layer("EnemySpaceship"));
        Engine.RegisterScene("SplashScreen9Game", () =>
        {
            new GameObject("LoadLevel").AddComponent<LoadLevel>();
            new GameObject("SplashScreen9Game").AddComponent<SplashScreen9Game>();
        });
        Engine.RegisterScene("SplashScreen", () =>
        {
            Camera();
            new GameObject("SplashScreen").AddComponent<SplashScreen>();
        });
        Engine.RegisterScene("MainMenu", MenuScenes.MainMenu);
        Engine.RegisterScene("LoadingScreen", MenuScenes.LoadingScreen);
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.RegisterScene("Shop", ShopScene.Build);
    }

    public static Camera Camera()
    {
        var go = new GameObject("Main Camera");
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }
}
