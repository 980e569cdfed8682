/*
 * Checks what the plug-in does to the stubbed game: Awake loads its embedded asset bundle once
 * however often it runs, and the catalog initialisation that follows leaves Commando's body with a
 * Doommando skin after its own two, with set renderers and copied materials.
 */
using System.Linq;
using System.Reflection;
using DoommandoMod;
using R2API.Utils;
using RoR2;
using UnityEngine;
using Xunit;

public class DoommandoTests
{
    // Unity calls the plug-in's private Awake; every call adds one more hook, so no test counts them.
    private static void Awake() =>
        typeof(Doommando).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new Doommando(), null);

    [Fact]
    public void AwakeReadsTheEmbeddedBundleOnce()
    {
        Awake();
        var bundle = Doommando.MainAssetBundle;
        Assert.Equal("Doommando", bundle.LoadAsset<Mesh>("Doommando").name);
        Awake();
        // The static bundle survives a second Awake as the same object.
        Assert.Same(bundle, Doommando.MainAssetBundle);
    }

    [Fact]
    public void CatalogInitAppendsDoommandoAfterCommandosOwnSkins()
    {
        Awake();
        SurvivorCatalog.Init();

        var body = SurvivorCatalog.GetSurvivorDef(SurvivorIndex.Commando).bodyPrefab;
        var skins = body.GetComponentInChildren<ModelSkinController>().skins;
        var renderers = body.GetComponentsInChildren<Renderer>();
        var commandoMaterial = body.GetComponentInChildren<CharacterModel>().baseRendererInfos[0].defaultMaterial;
        var doommando = skins.Last();
        Assert.Equal(new[] { "skinCommandoDefault", "skinCommandoAlt" }, skins.Take(2).Select(skin => skin.name));
        Assert.Equal("Doommando", doommando.name);
        Assert.Same(skins[0], Assert.Single(doommando.baseSkins));
        // Renderers come in creation order (GunMeshL, GunMeshR, CommandoMesh), so the skin lists
        // the body mesh first, then the pistols from right to left.
        Assert.Equal(
            new[] { (renderers[2], "Doommando"), (renderers[1], "uacpistol0"), (renderers[0], "uacpistol1") },
            doommando.meshReplacements.Select(replacement => (replacement.renderer, replacement.mesh.name)));
        Assert.Equal(new[] { renderers[2], renderers[1], renderers[0] }, doommando.rendererInfos.Select(info => info.renderer));

        var materials = doommando.rendererInfos.Select(info => info.defaultMaterial).ToArray();
        Assert.NotSame(materials[0], materials[1]);
        Assert.Same(materials[1], materials[2]);
        // None of the skin's materials is Commando's, whose texture stays as it was.
        Assert.DoesNotContain(commandoMaterial, materials);
        Assert.Equal("texCommando", commandoMaterial.GetTexture("_MainTex").name);

        // The body catalog's private entry must be the controller's very array.
        Assert.Same(skins, typeof(BodyCatalog).GetFieldValue<SkinDef[][]>("skins")[BodyCatalog.FindBodyIndex(body)]);
    }
}
