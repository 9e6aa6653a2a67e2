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
            MapWorldPrefabs.BackKey(Prefab("UI/Popup/Info Popup", "InfoPopup").transform.Find("escButton").gameObject);
            Prefab("UI/Misc/Vignette", "UI2DSprite", "BoxCollider");
            RegisterBillingSetting();
            EngineHost.RegisterResource("UI/Textures/white16", new Texture2D(16, 16));
            EngineHost.RegisterResource("UI/Textures/white16Mat", new Material(Shader.Find("Unlit/Transparent Colored")));
            UIPrefabs.RegisterAll();
            GameplayPrefabs.RegisterAll();
        }

        /// <summary>
        /// The billing setting asset: the products by the index PrimeIAPManager and ShopData use (0 the coin
        /// doubler, 1-5 the gem packs, 6-7 the heart packs, 8 unlimited hearts), prices as in the shop
        /// catalogue; the licence key is left empty, so billing never initialises.
        /// </summary>
        private static void RegisterBillingSetting()
        {
            PrimeIAPSetting setting = ScriptableObject.CreateInstance<PrimeIAPSetting>();
            setting.SetProductNames(new[] { "Coin Doubler", "Gem 0", "Gem 1", "Gem 2", "Gem 3", "Gem 4", "Heart 0", "Heart 1", "Heart Time Reduction" });
            setting.SetProductIDs(new[] { "ramarun_product_gold_multiply", "ramarun_product_gem_0", "ramarun_product_gem_1", "ramarun_product_gem_2",
                "ramarun_product_gem_3", "ramarun_product_gem_4", "ramarun_product_heart_0", "ramarun_product_heart_1", "ramarun_product_hearts_no_refill" });
            setting.SetProductPrices(new[] { 0.99f, 0.99f, 4.99f, 9.99f, 19.99f, 49.99f, 0.99f, 1.99f, 2.99f });
            EngineHost.RegisterResource("PrimeIAPSetting", setting);
        }

        /// <summary>A prefab at a Resources path holding the named components, its references filled.</summary>
        public static GameObject Prefab(string path, params string[] components)
        {
            GameObject go = EngineHost.CreatePrefab(path.Substring(path.LastIndexOf('/') + 1));
            AddComponents(go, components);
            Wire(go);
            EngineHost.RegisterResource(path, go);
            return go;
        }
    }
}
