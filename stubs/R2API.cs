// Small replacement for R2API: the submodule attribute, the asset bundle provider, skin building
// and the reflection helpers on static fields.
using System;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace R2API
{
    public class R2APISubmoduleDependency : Attribute
    {
        public string[] SubmoduleNames;

        public R2APISubmoduleDependency(params string[] submoduleNames) => SubmoduleNames = submoduleNames;
    }

    public class AssetBundleResourcesProvider
    {
        public string ModPrefix;
        public AssetBundle Bundle;

        public AssetBundleResourcesProvider(string modPrefix, AssetBundle bundle)
        {
            ModPrefix = modPrefix;
            Bundle = bundle;
        }
    }

    public static class LoadoutAPI
    {
        public class SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken, UnlockableName, Name;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
        }

        /// <summary>
        /// Only name, base skins, renderer infos and mesh replacements reach the skin here; R2API's
        /// own version also copies the icon, tokens, root object and other replacement arrays.
        /// </summary>
        public static SkinDef CreateNewSkinDef(SkinDefInfo info) => new SkinDef
        {
            name = info.Name,
            baseSkins = info.BaseSkins,
            rendererInfos = info.RendererInfos,
            meshReplacements = info.MeshReplacements,
        };
    }
}

namespace R2API.Utils
{
    public static class Reflection
    {
        private const BindingFlags StaticField = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T GetFieldValue<T>(this Type staticType, string fieldName) =>
            (T)staticType.GetField(fieldName, StaticField).GetValue(null);

        public static void SetFieldValue<T>(this Type staticType, string fieldName, T value) =>
            staticType.GetField(fieldName, StaticField).SetValue(null, value);
    }
}
