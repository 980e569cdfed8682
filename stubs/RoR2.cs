// Stand-in for the game's assembly (namespace RoR2) and its generated hooks (namespace On.RoR2):
// a survivor catalog holding Commando alone, whose body prefab is built when the catalog initialises.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

namespace RoR2
{
    public enum SurvivorIndex { Commando }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
    }

    public static class SurvivorCatalog
    {
        private static SurvivorDef[] survivorDefs;

        public static SurvivorDef GetSurvivorDef(SurvivorIndex survivorIndex) => survivorDefs[(int)survivorIndex];

        public static void Init() => On.RoR2.SurvivorCatalog.Run(InitCatalog);

        /// <summary>
        /// Builds only a Commando body with two skins, one material and three renderers; the game's
        /// catalog registers every survivor from its own prefabs.
        /// </summary>
        private static void InitCatalog()
        {
            var body = new GameObject("CommandoBody");
            var model = new GameObject("mdlCommando", body);
            model.AddComponent<ModelSkinController>().skins = new[]
            {
                new SkinDef { name = "skinCommandoDefault" },
                new SkinDef { name = "skinCommandoAlt" },
            };
            var material = new Material { name = "matCommando" };
            material.SetTexture("_MainTex", new Texture { name = "texCommando" });
            model.AddComponent<CharacterModel>().baseRendererInfos = new[]
            {
                new CharacterModel.RendererInfo { defaultMaterial = material },
            };
            foreach (var part in new[] { "GunMeshL", "GunMeshR", "CommandoMesh" })
            {
                new GameObject(part, model).AddComponent<Renderer>();
            }
            Resources.Assets["Prefabs/CharacterBodies/CommandoBody"] = body;
            survivorDefs = new[] { new SurvivorDef { bodyPrefab = body } };
            BodyCatalog.Init(body);
        }
    }

    public static class BodyCatalog
    {
        private static GameObject[] bodyPrefabs;
        private static SkinDef[][] skins;

        internal static void Init(params GameObject[] prefabs)
        {
            bodyPrefabs = prefabs;
            skins = prefabs.Select(prefab => prefab.GetComponentInChildren<ModelSkinController>().skins).ToArray();
        }

        public static int FindBodyIndex(GameObject bodyPrefab) => Array.IndexOf(bodyPrefabs, bodyPrefab);
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins;
    }

    public class CharacterModel : MonoBehaviour
    {
        public RendererInfo[] baseRendererInfos;

        public struct RendererInfo
        {
            public Material defaultMaterial;
            public ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
            public Renderer renderer;
        }
    }

    public class SkinDef : UnityEngine.Object
    {
        public SkinDef[] baseSkins;
        public CharacterModel.RendererInfo[] rendererInfos;
        public MeshReplacement[] meshReplacements;

        public struct MeshReplacement
        {
            public Mesh mesh;
            public Renderer renderer;
        }

        public struct GameObjectActivation { }

        public struct ProjectileGhostReplacement { }

        public struct MinionSkinReplacement { }
    }
}

namespace On.RoR2
{
    public static class SurvivorCatalog
    {
        public delegate void orig_Init();

        public delegate void hook_Init(orig_Init orig);

        private static readonly List<hook_Init> hooks = new List<hook_Init>();

        public static event hook_Init Init
        {
            add => hooks.Add(value);
            remove => hooks.Remove(value);
        }

        // Each hook wraps the ones added before it and, innermost, the game's own init.
        internal static void Run(orig_Init init)
        {
            foreach (var hook in hooks)
            {
                var inner = init;
                init = () => hook(inner);
            }
            init();
        }
    }
}
