/*
 * Adds one extra skin to the Commando survivor when the game starts. Awake loads the embedded
 * asset bundle once into a static field and hooks survivor catalog initialisation. When the hook
 * fires, AddDoommando clones Commando's default material twice, fills the clones with textures
 * from the bundle and builds a skin that swaps the meshes on three renderers. It then appends the
 * skin to the model's skin controller and writes the enlarged array into BodyCatalog's skin table.
 * The bundle must be loaded before the hook runs, because AddDoommando reads it.
 */
using BepInEx;
using System;
using System.Reflection;
using R2API;
using R2API.Utils;
using UnityEngine;
using RoR2;

namespace DoommandoMod
{
    [R2APISubmoduleDependency(new string[]
    {
        "PrefabAPI",
        "LoadoutAPI",
        "SurvivorAPI",
        "ResourcesAPI",
    })]
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.Garterio.Doommando", "Doommando", "1.2.1")]
    public class Doommando : BaseUnityPlugin
    {
        // Static, so every plugin instance shares one bundle, and the null check in Awake loads it
        // at most once per process.
        public static AssetBundle MainAssetBundle = null;
        public static AssetBundleResourcesProvider Provider;

        private void Awake()
        {
            if (MainAssetBundle == null)
            {
                // The resource name must match the name of the resource embedded in this assembly.
                using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Doommando.doommando"))
                {
                    MainAssetBundle = AssetBundle.LoadFromStream(assetStream);
                    Provider = new AssetBundleResourcesProvider("@Gunslinger", MainAssetBundle);
                }
            }

            // Calling orig first lets vanilla initialisation finish, so Commando's SurvivorDef and
            // body prefab exist before AddDoommando queries them.
            On.RoR2.SurvivorCatalog.Init += (orig) =>
            {
                orig();
                AddDoommando();
            };


        }

        private void AddDoommando()
        {
            SurvivorDef Commando = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Commando);
            GameObject CommandoPrefab = Commando.bodyPrefab;
            // The skin below uses indices 0 to 2 of this array, so the Commando prefab needs at
            // least three renderers: index 2 gets the body mesh and indices 1 and 0 get the two
            // pistol meshes.
            Renderer[] Renderers = CommandoPrefab.GetComponentsInChildren<Renderer>();
            ModelSkinController ModelSkinController = CommandoPrefab.GetComponentInChildren<ModelSkinController>();
            GameObject Model = ModelSkinController.gameObject;

            // Instantiate makes a copy, so the colour, texture and float changes below leave
            // Commando's own material unchanged. The textures are read from the bundle's material
            // by their standard property names and copied into the clone's properties.
            Material doommandoMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            doommandoMat.SetColor("_Color", Color.white);
            doommandoMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("DoommandoMat1").GetTexture("_MainTex"));
            doommandoMat.SetColor("_EmColor", Color.white);
            doommandoMat.SetFloat("_EmPower", 0);
            doommandoMat.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("DoommandoMat1").GetTexture("_EmissionMap"));
            doommandoMat.SetFloat("_NormalStrength", 1f);
            doommandoMat.SetTexture("_NormalTex", MainAssetBundle.LoadAsset<Material>("DoommandoMat1").GetTexture("_BumpMap"));

            // Same recipe with the PistolMat2 textures. One material is shared by both pistol
            // renderers.
            Material pistolMat = UnityEngine.Object.Instantiate<Material>(Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial);
            pistolMat.SetColor("_Color", Color.white);
            pistolMat.SetTexture("_MainTex", MainAssetBundle.LoadAsset<Material>("PistolMat2").GetTexture("_MainTex"));
            pistolMat.SetColor("_EmColor", Color.white);
            pistolMat.SetFloat("_EmPower", 0);
            pistolMat.SetTexture("_EmTex", MainAssetBundle.LoadAsset<Material>("PistolMat2").GetTexture("_EmissionMap"));
            pistolMat.SetFloat("_NormalStrength", 1f);
            pistolMat.SetTexture("_NormalTex", MainAssetBundle.LoadAsset<Material>("PistolMat2").GetTexture("_BumpMap"));

            // The skin builds on Commando's first skin and targets the model root that holds the
            // skin controller. Each renderer index pairs with the same index in MeshReplacements.
            LoadoutAPI.SkinDefInfo SkinInfo = new LoadoutAPI.SkinDefInfo
            {
                Icon = MainAssetBundle.LoadAsset<Sprite>("icon"),
                Name = "Doommando",
                NameToken = "Doommando",
                RootObject = Model,
                BaseSkins = new SkinDef[] { ModelSkinController.skins[0] },
                UnlockableName = "",
                GameObjectActivations = new SkinDef.GameObjectActivation[0],
                RendererInfos = new CharacterModel.RendererInfo[]
                {
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = doommandoMat,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = Renderers[2],
                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = pistolMat,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = Renderers[1],

                    },
                    new CharacterModel.RendererInfo
                    {
                        defaultMaterial = pistolMat,
                        defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                        ignoreOverlays = false,
                        renderer = Renderers[0],

                    }

                },

                MeshReplacements = new SkinDef.MeshReplacement[]
                {
                    new SkinDef.MeshReplacement
                    {
                        mesh = MainAssetBundle.LoadAsset<Mesh>("Doommando"),
                        renderer = Renderers[2],
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = MainAssetBundle.LoadAsset<Mesh>("uacpistol0"),
                        renderer = Renderers[1],
                    },
                    new SkinDef.MeshReplacement
                    {
                        mesh = MainAssetBundle.LoadAsset<Mesh>("uacpistol1"),
                        renderer = Renderers[0],

                    }
                },
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],

                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],

            };




            // Array.Resize allocates a new, longer array and copies the old entries across. For
            // example, with 2 skins the length becomes 3 and the new skin goes into index 2.
            Array.Resize<SkinDef>(ref ModelSkinController.skins, ModelSkinController.skins.Length + 1);
            ModelSkinController.skins[ModelSkinController.skins.Length - 1] = LoadoutAPI.CreateNewSkinDef(SkinInfo);

            // BodyCatalog keeps its own per-body skin arrays in a non-public field, read here by
            // reflection. Because Resize produced a new array, the Commando entry is pointed at it
            // so the catalog sees the added skin.
            SkinDef[][] bodySkins = typeof(BodyCatalog).GetFieldValue<SkinDef[][]>("skins");
            bodySkins[BodyCatalog.FindBodyIndex(CommandoPrefab)] = ModelSkinController.skins;

            // The updated table is stored back through the same non-public field.
            typeof(BodyCatalog).SetFieldValue("skins", bodySkins);
        }
    }

}
