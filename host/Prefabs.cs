using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>The prefabs and assets that Resources.Load asks for (no art: blank placeholders).</summary>
    public static class Prefabs
    {
        public static void RegisterAll()
        {
            Animations.RegisterControllers();
            Prefab("UI/Popup/DataCenterConnection Popup", "DataCenterConnectionPopup");
            Prefab("UI/Popup/RetrievingGameData Popup", "RetrievingGameDataPopup");
            Prefab("UI/Popup/Info Popup", "InfoPopup");
            Prefab("UI/Misc/Vignette", "UI2DSprite", "BoxCollider");
            EngineHost.RegisterResource("UI/Textures/white16", new Texture2D(16, 16));
            EngineHost.RegisterResource("UI/Textures/white16Mat", new Material(Shader.Find("Unlit/Transparent Colored")));
            UIPrefabs.RegisterAll();
            GameplayPrefabs.RegisterAll();
        }

        /// <summary>A prefab at a Resources path holding the named components, its references filled.</summary>
        public static GameObject Prefab(string path, params string[] components)
        {
            GameObject go = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
            foreach (string component in components)
            {
                System.Type type = FindType(component);
                if (type != null && typeof(Component).IsAssignableFrom(type) && go.GetComponent(type) == null) go.AddComponent(type);
            }
            Wire(go);
            EngineHost.RegisterResource(path, go);
            return go;
        }
    }
}
