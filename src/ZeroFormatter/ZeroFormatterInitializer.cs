/*
 * Hands ZeroFormatter a formatter for each type listed here, always with DefaultResolver as the
 * resolver argument, and an equality comparer for many of those types. It does this at most once
 * per run. Unity calls Register before the first scene loads, and the static registered flag turns
 * every later call into a no-op. The body runs in a fixed sequence. First come groups that cover a
 * type and its nullable form. Then come types that get a formatter only, then five types whose
 * nullable form goes through NullableStructFormatter, and last the key-tuple, list, dictionary and
 * collection registrations built from types registered earlier. Nothing is returned; the whole
 * effect is the Register calls on Formatter<DefaultResolver, T>, ZeroFormatterEqualityComparer<T>
 * and the static Formatter helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using ZeroFormatter.Formatters;
using ZeroFormatter.Interfaces;


namespace ZeroFormatter
{
    /// <summary>
    /// Static holder with no instances. Its only state is the registered flag, so all callers in a
    /// run share one answer to whether the registrations have already been made.
    /// </summary>
    public static class ZeroFormatterInitializer
    {
        /// <summary>
        /// Starts false when the type is initialised and is set to true by the first Register call.
        /// No code in this class sets it back, so within one run the registration block executes at
        /// most once.
        /// </summary>
        static bool registered = false;

        /// <summary>
        /// Unity runs a static method marked this way on its own, after the runtime has loaded and
        /// before the first scene is loaded, so the registrations exist before scene scripts run.
        /// Because the method is also public, other code can call it directly, for example from
        /// tools that serialize outside play mode. The flag check below makes such extra calls
        /// harmless.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            // Gatekeeper for the whole body. First call: the flag is false, so the block runs and
            // registers everything. Second and later calls: the flag is true, so the method
            // returns at once and creates no new formatter or comparer instances.
            if (!registered)
            {
                // The flag is raised before any registration rather than after the last one. A
                // Register call reached again while the block is still running therefore sees true
                // and returns instead of starting over. If any registration below throws, the flag
                // is already true. A later call will then not retry, and every registration after
                // the throwing line stays unmade.
                registered = true;
                // Start of the four-call pattern used for each type from here to LiquidType. The
                // calls are, in order: a type-specific formatter for T, a type-specific equality
                // comparer for T, a separate Nullable-prefixed formatter for T?, and the shared
                // NullableEqualityComparer<T> for T?. Each formatter class is closed over
                // DefaultResolver. Nothing in this method registers these types for any other
                // resolver.
                Formatter<DefaultResolver, global::DialogueTreeType>.Register(new ZeroFormatter.DynamicObjectSegments.DialogueTreeTypeFormatter<DefaultResolver>());
                // The comparer class takes no resolver type argument, unlike the formatter. The
                // comparer slot is keyed only by the compared type, here through
                // ZeroFormatterEqualityComparer<global::DialogueTreeType>.
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::DialogueTreeType>.Register(new global::ZeroFormatter.DynamicObjectSegments.DialogueTreeTypeEqualityComparer());
                // The nullable formatter is its own class, named by putting Nullable in front of
                // the plain formatter's name, and it is constructed on its own. It does not
                // receive the plain formatter instance registered two lines above. The struct
                // registrations further down work differently: there one instance is shared by
                // both forms.
                Formatter<DefaultResolver, global::DialogueTreeType?>.Register(new ZeroFormatter.DynamicObjectSegments.NullableDialogueTreeTypeFormatter<DefaultResolver>());
                // The nullable comparer is not type-specific. One generic class from
                // ZeroFormatter.Comparers, closed over the underlying type, serves every nullable
                // pair in this method. Only the plain comparer above comes from a per-type class.
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::DialogueTreeType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::DialogueTreeType>());
                // EmoteType, like DialogueTreeType, SaleType and Direction, is named with global::
                // and no namespace. The global:: prefix makes C# start the name lookup at the root
                // namespace. A namespace nested under ZeroFormatter with the same name as a game
                // namespace, such as the Wish, TMPro or UnityEngine namespaces under
                // DynamicObjectSegments, can therefore never be picked up in place of the real
                // type.
                Formatter<DefaultResolver, global::EmoteType>.Register(new ZeroFormatter.DynamicObjectSegments.EmoteTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::EmoteType>.Register(new global::ZeroFormatter.DynamicObjectSegments.EmoteTypeEqualityComparer());
                Formatter<DefaultResolver, global::EmoteType?>.Register(new ZeroFormatter.DynamicObjectSegments.NullableEmoteTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::EmoteType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::EmoteType>());
                Formatter<DefaultResolver, global::SaleType>.Register(new ZeroFormatter.DynamicObjectSegments.SaleTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::SaleType>.Register(new global::ZeroFormatter.DynamicObjectSegments.SaleTypeEqualityComparer());
                Formatter<DefaultResolver, global::SaleType?>.Register(new ZeroFormatter.DynamicObjectSegments.NullableSaleTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::SaleType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::SaleType>());
                Formatter<DefaultResolver, global::Direction>.Register(new ZeroFormatter.DynamicObjectSegments.DirectionFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Direction>.Register(new global::ZeroFormatter.DynamicObjectSegments.DirectionEqualityComparer());
                Formatter<DefaultResolver, global::Direction?>.Register(new ZeroFormatter.DynamicObjectSegments.NullableDirectionFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Direction?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Direction>());
                // First type from a nested scope. The formatter class name joins the enclosing
                // type and the nested type with an underscore, and the class sits in a namespace
                // that mirrors the type's own namespace under ZeroFormatter.DynamicObjectSegments.
                // Example: BeardedManStudios.Forge.Logging.BMSLog.Logtype maps to
                // ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Logging.BMSLog_LogtypeFormatter.
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Logging.BMSLog_LogtypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>.Register(new global::ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Logging.BMSLog_LogtypeEqualityComparer());
                // For nested types the Nullable prefix goes in front of the joined name, giving
                // NullableBMSLog_LogtypeFormatter. The namespace stays the mirrored one.
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Logging.BMSLog.Logtype?>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Logging.NullableBMSLog_LogtypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::BeardedManStudios.Forge.Logging.BMSLog.Logtype>());
                // Receivers is not nested, so its formatter keeps the plain type name and only the
                // namespace is mirrored: BeardedManStudios.Forge.Networking becomes
                // ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Receivers>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.ReceiversFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Receivers>.Register(new global::ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.ReceiversEqualityComparer());
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Receivers?>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.NullableReceiversFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Receivers?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::BeardedManStudios.Forge.Networking.Receivers>());
                // With deeper namespaces only the boundary between the enclosing type and the
                // nested type turns into an underscore; the namespace dots stay. Example:
                // Unity.MainThreadManager.UpdateType yields the namespace ...Networking.Unity and
                // the class MainThreadManager_UpdateTypeFormatter.
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.MainThreadManager_UpdateTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>.Register(new global::ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.MainThreadManager_UpdateTypeEqualityComparer());
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType?>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.NullableMainThreadManager_UpdateTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.MainThreadManager.UpdateType>());
                // The formatter name VOIP_QualityFormatter in namespace ...Unity.Modules shows
                // that Modules is treated as the namespace and VOIP as the type that encloses
                // Quality.
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.Modules.VOIP_QualityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>.Register(new global::ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.Modules.VOIP_QualityEqualityComparer());
                Formatter<DefaultResolver, global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality?>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.Forge.Networking.Unity.Modules.NullableVOIP_QualityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::BeardedManStudios.Forge.Networking.Unity.Modules.VOIP.Quality>());
                // JSONBinaryTag is a direct member of BeardedManStudios.SimpleJSON, so, as with
                // Receivers, no underscore appears in the formatter name.
                Formatter<DefaultResolver, global::BeardedManStudios.SimpleJSON.JSONBinaryTag>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.SimpleJSON.JSONBinaryTagFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.SimpleJSON.JSONBinaryTag>.Register(new global::ZeroFormatter.DynamicObjectSegments.BeardedManStudios.SimpleJSON.JSONBinaryTagEqualityComparer());
                Formatter<DefaultResolver, global::BeardedManStudios.SimpleJSON.JSONBinaryTag?>.Register(new ZeroFormatter.DynamicObjectSegments.BeardedManStudios.SimpleJSON.NullableJSONBinaryTagFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::BeardedManStudios.SimpleJSON.JSONBinaryTag?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::BeardedManStudios.SimpleJSON.JSONBinaryTag>());
                // A type from its own top-level namespace gets the same mirrored layout, here
                // ZeroFormatter.DynamicObjectSegments.ForgeSteamworksNETExample.
                Formatter<DefaultResolver, global::ForgeSteamworksNETExample.AvatarSize>.Register(new ZeroFormatter.DynamicObjectSegments.ForgeSteamworksNETExample.AvatarSizeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::ForgeSteamworksNETExample.AvatarSize>.Register(new global::ZeroFormatter.DynamicObjectSegments.ForgeSteamworksNETExample.AvatarSizeEqualityComparer());
                Formatter<DefaultResolver, global::ForgeSteamworksNETExample.AvatarSize?>.Register(new ZeroFormatter.DynamicObjectSegments.ForgeSteamworksNETExample.NullableAvatarSizeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::ForgeSteamworksNETExample.AvatarSize?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::ForgeSteamworksNETExample.AvatarSize>());
                // The TMPro.Examples block follows the same nested-type naming. Each outer class
                // contributes its name before the underscore, as in
                // CameraController_CameraModesFormatter.
                Formatter<DefaultResolver, global::TMPro.Examples.CameraController.CameraModes>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.CameraController_CameraModesFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.CameraController.CameraModes>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.CameraController_CameraModesEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.CameraController.CameraModes?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableCameraController_CameraModesFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.CameraController.CameraModes?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.CameraController.CameraModes>());
                Formatter<DefaultResolver, global::TMPro.Examples.ObjectSpin.MotionType>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.ObjectSpin_MotionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.ObjectSpin.MotionType>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.ObjectSpin_MotionTypeEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.ObjectSpin.MotionType?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableObjectSpin_MotionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.ObjectSpin.MotionType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.ObjectSpin.MotionType>());
                // The nested type's spelling is carried into the generated names unchanged,
                // including its lower-case first letter: TMP_ExampleScript_01_objectTypeFormatter
                // and NullableTMP_ExampleScript_01_objectTypeFormatter.
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_ExampleScript_01.objectType>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_ExampleScript_01_objectTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_ExampleScript_01.objectType>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_ExampleScript_01_objectTypeEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_ExampleScript_01.objectType?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableTMP_ExampleScript_01_objectTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_ExampleScript_01.objectType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.TMP_ExampleScript_01.objectType>());
                // Three different outer types each contain a type named FpsCounterAnchorPositions.
                // The outer-type prefix in the class names is what keeps their formatters and
                // comparers distinct: TMP_FrameRateCounter_, TMP_UiFrameRateCounter_ and
                // TMPro_InstructionOverlay_. Without it, all three would map to the same class
                // name in the same namespace.
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_FrameRateCounter.FpsCounterAnchorPositions>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_FrameRateCounter_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_FrameRateCounter.FpsCounterAnchorPositions>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_FrameRateCounter_FpsCounterAnchorPositionsEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_FrameRateCounter.FpsCounterAnchorPositions?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableTMP_FrameRateCounter_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_FrameRateCounter.FpsCounterAnchorPositions?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.TMP_FrameRateCounter.FpsCounterAnchorPositions>());
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_UiFrameRateCounter.FpsCounterAnchorPositions>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_UiFrameRateCounter_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_UiFrameRateCounter.FpsCounterAnchorPositions>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMP_UiFrameRateCounter_FpsCounterAnchorPositionsEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.TMP_UiFrameRateCounter.FpsCounterAnchorPositions?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableTMP_UiFrameRateCounter_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMP_UiFrameRateCounter.FpsCounterAnchorPositions?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.TMP_UiFrameRateCounter.FpsCounterAnchorPositions>());
                Formatter<DefaultResolver, global::TMPro.Examples.TMPro_InstructionOverlay.FpsCounterAnchorPositions>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMPro_InstructionOverlay_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMPro_InstructionOverlay.FpsCounterAnchorPositions>.Register(new global::ZeroFormatter.DynamicObjectSegments.TMPro.Examples.TMPro_InstructionOverlay_FpsCounterAnchorPositionsEqualityComparer());
                Formatter<DefaultResolver, global::TMPro.Examples.TMPro_InstructionOverlay.FpsCounterAnchorPositions?>.Register(new ZeroFormatter.DynamicObjectSegments.TMPro.Examples.NullableTMPro_InstructionOverlay_FpsCounterAnchorPositionsFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::TMPro.Examples.TMPro_InstructionOverlay.FpsCounterAnchorPositions?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::TMPro.Examples.TMPro_InstructionOverlay.FpsCounterAnchorPositions>());
                // KeyCode gets only two calls: its formatter and its comparer. This method
                // registers nothing for KeyCode?, so neither a nullable formatter nor a
                // NullableEqualityComparer for it comes from here. Wish.FertilizerType below
                // returns to the full four-call pattern.
                Formatter<DefaultResolver, global::UnityEngine.KeyCode>.Register(new ZeroFormatter.DynamicObjectSegments.UnityEngine.KeyCodeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::UnityEngine.KeyCode>.Register(new global::ZeroFormatter.DynamicObjectSegments.UnityEngine.KeyCodeEqualityComparer());
                // Start of the Wish types that use the four-call pattern. It runs without
                // interruption down to LiquidType, and each type is followed by its nullable form.
                Formatter<DefaultResolver, global::Wish.FertilizerType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FertilizerTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FertilizerType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.FertilizerTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.FertilizerType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableFertilizerTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FertilizerType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.FertilizerType>());
                Formatter<DefaultResolver, global::Wish.DataBrushType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.DataBrushTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DataBrushType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.DataBrushTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.DataBrushType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableDataBrushTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DataBrushType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.DataBrushType>());
                Formatter<DefaultResolver, global::Wish.PlacementType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.PlacementTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PlacementType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.PlacementTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.PlacementType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullablePlacementTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PlacementType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.PlacementType>());
                Formatter<DefaultResolver, global::Wish.WaterType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.WaterTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WaterType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.WaterTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.WaterType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableWaterTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WaterType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.WaterType>());
                Formatter<DefaultResolver, global::Wish.TreeType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TreeTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TreeType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.TreeTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.TreeType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableTreeTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TreeType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.TreeType>());
                Formatter<DefaultResolver, global::Wish.FoliageType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FoliageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FoliageType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.FoliageTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.FoliageType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableFoliageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FoliageType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.FoliageType>());
                Formatter<DefaultResolver, global::Wish.ForageType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ForageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ForageType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ForageTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ForageType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableForageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ForageType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ForageType>());
                Formatter<DefaultResolver, global::Wish.BuffType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.BuffTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.BuffType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.BuffTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.BuffType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableBuffTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.BuffType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.BuffType>());
                Formatter<DefaultResolver, global::Wish.DamageType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.DamageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DamageType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.DamageTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.DamageType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableDamageTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DamageType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.DamageType>());
                Formatter<DefaultResolver, global::Wish.HitType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.HitTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.HitType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.HitTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.HitType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableHitTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.HitType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.HitType>());
                Formatter<DefaultResolver, global::Wish.ForageCollectType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ForageCollectTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ForageCollectType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ForageCollectTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ForageCollectType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableForageCollectTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ForageCollectType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ForageCollectType>());
                Formatter<DefaultResolver, global::Wish.AnimationState>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AnimationStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AnimationState>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.AnimationStateEqualityComparer());
                Formatter<DefaultResolver, global::Wish.AnimationState?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableAnimationStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AnimationState?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.AnimationState>());
                Formatter<DefaultResolver, global::Wish.AIState>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AIStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AIState>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.AIStateEqualityComparer());
                Formatter<DefaultResolver, global::Wish.AIState?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableAIStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AIState?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.AIState>());
                Formatter<DefaultResolver, global::Wish.QuestRequirementEnum>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.QuestRequirementEnumFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.QuestRequirementEnum>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.QuestRequirementEnumEqualityComparer());
                Formatter<DefaultResolver, global::Wish.QuestRequirementEnum?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableQuestRequirementEnumFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.QuestRequirementEnum?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.QuestRequirementEnum>());
                Formatter<DefaultResolver, global::Wish.QuestType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.QuestTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.QuestType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.QuestTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.QuestType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableQuestTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.QuestType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.QuestType>());
                // Wish.Button is covered here both ways, with comparers included. Further down it
                // is the key type of the Button to ButtonData dictionary registration.
                Formatter<DefaultResolver, global::Wish.Button>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ButtonFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Button>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ButtonEqualityComparer());
                Formatter<DefaultResolver, global::Wish.Button?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableButtonFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Button?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.Button>());
                Formatter<DefaultResolver, global::Wish.ButtonType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ButtonTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ButtonType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ButtonTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ButtonType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableButtonTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ButtonType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ButtonType>());
                Formatter<DefaultResolver, global::Wish.ProjectileType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ProjectileTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ProjectileType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ProjectileTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ProjectileType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableProjectileTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ProjectileType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ProjectileType>());
                // ProfessionType is later the key of the ProfessionType to Profession dictionary.
                // Its comparer and formatter are both registered here, ahead of that dictionary
                // call.
                Formatter<DefaultResolver, global::Wish.ProfessionType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ProfessionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ProfessionType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ProfessionTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ProfessionType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableProfessionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ProfessionType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ProfessionType>());
                Formatter<DefaultResolver, global::Wish.InteractionType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.InteractionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.InteractionType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.InteractionTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.InteractionType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableInteractionTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.InteractionType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.InteractionType>());
                Formatter<DefaultResolver, global::Wish.ItemType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ItemTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ItemType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableItemTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ItemType>());
                Formatter<DefaultResolver, global::Wish.ItemQuality>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemQualityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemQuality>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ItemQualityEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ItemQuality?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableItemQualityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemQuality?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ItemQuality>());
                Formatter<DefaultResolver, global::Wish.MinecartRide>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.MinecartRideFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MinecartRide>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.MinecartRideEqualityComparer());
                Formatter<DefaultResolver, global::Wish.MinecartRide?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableMinecartRideFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MinecartRide?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.MinecartRide>());
                Formatter<DefaultResolver, global::Wish.ArmorType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ArmorTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ArmorType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ArmorTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ArmorType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableArmorTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ArmorType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ArmorType>());
                Formatter<DefaultResolver, global::Wish.HatType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.HatTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.HatType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.HatTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.HatType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableHatTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.HatType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.HatType>());
                Formatter<DefaultResolver, global::Wish.ClothingLayer>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ClothingLayerFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ClothingLayer>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ClothingLayerEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ClothingLayer?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableClothingLayerFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ClothingLayer?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ClothingLayer>());
                Formatter<DefaultResolver, global::Wish.ClothingColor>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ClothingColorFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ClothingColor>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ClothingColorEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ClothingColor?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableClothingColorFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ClothingColor?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ClothingColor>());
                Formatter<DefaultResolver, global::Wish.ItemCategory>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemCategoryFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemCategory>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ItemCategoryEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ItemCategory?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableItemCategoryFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemCategory?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ItemCategory>());
                Formatter<DefaultResolver, global::Wish.ItemRarity>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemRarityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemRarity>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ItemRarityEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ItemRarity?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableItemRarityFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ItemRarity?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ItemRarity>());
                // StatIncrease uses the four-call pattern. Its name is separate from StatType and
                // Stat, which are registered in other ways further down.
                Formatter<DefaultResolver, global::Wish.StatIncrease>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.StatIncreaseFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.StatIncrease>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.StatIncreaseEqualityComparer());
                Formatter<DefaultResolver, global::Wish.StatIncrease?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableStatIncreaseFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.StatIncrease?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.StatIncrease>());
                Formatter<DefaultResolver, global::Wish.WeaponType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.WeaponTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WeaponType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.WeaponTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.WeaponType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableWeaponTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WeaponType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.WeaponType>());
                Formatter<DefaultResolver, global::Wish.WeaponHold>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.WeaponHoldFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WeaponHold>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.WeaponHoldEqualityComparer());
                Formatter<DefaultResolver, global::Wish.WeaponHold?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableWeaponHoldFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.WeaponHold?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.WeaponHold>());
                Formatter<DefaultResolver, global::Wish.SwingAnimation>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.SwingAnimationFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.SwingAnimation>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.SwingAnimationEqualityComparer());
                Formatter<DefaultResolver, global::Wish.SwingAnimation?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableSwingAnimationFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.SwingAnimation?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.SwingAnimation>());
                Formatter<DefaultResolver, global::Wish.FarmType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FarmTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FarmType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.FarmTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.FarmType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableFarmTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FarmType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.FarmType>());
                // Pickup.BounceAnimation is nested in Wish.Pickup, so its classes are
                // Pickup_BounceAnimationFormatter and NullablePickup_BounceAnimationFormatter
                // inside namespace ZeroFormatter.DynamicObjectSegments.Wish.
                Formatter<DefaultResolver, global::Wish.Pickup.BounceAnimation>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.Pickup_BounceAnimationFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Pickup.BounceAnimation>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.Pickup_BounceAnimationEqualityComparer());
                Formatter<DefaultResolver, global::Wish.Pickup.BounceAnimation?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullablePickup_BounceAnimationFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Pickup.BounceAnimation?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.Pickup.BounceAnimation>());
                Formatter<DefaultResolver, global::Wish.BulletinBoardType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.BulletinBoardTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.BulletinBoardType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.BulletinBoardTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.BulletinBoardType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableBulletinBoardTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.BulletinBoardType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.BulletinBoardType>());
                Formatter<DefaultResolver, global::Wish.GoldType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.GoldTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.GoldType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.GoldTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.GoldType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableGoldTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.GoldType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.GoldType>());
                Formatter<DefaultResolver, global::Wish.AnimalEventType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AnimalEventTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AnimalEventType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.AnimalEventTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.AnimalEventType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableAnimalEventTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.AnimalEventType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.AnimalEventType>());
                Formatter<DefaultResolver, global::Wish.PortalType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.PortalTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PortalType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.PortalTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.PortalType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullablePortalTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PortalType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.PortalType>());
                Formatter<DefaultResolver, global::Wish.MapType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.MapTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MapType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.MapTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.MapType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableMapTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MapType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.MapType>());
                Formatter<DefaultResolver, global::Wish.TownType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TownTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TownType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.TownTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.TownType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableTownTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TownType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.TownType>());
                Formatter<DefaultResolver, global::Wish.ShoppingCenterType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ShoppingCenterTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ShoppingCenterType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.ShoppingCenterTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.ShoppingCenterType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableShoppingCenterTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.ShoppingCenterType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.ShoppingCenterType>());
                // StatType is later the key of the StatType to Single dictionary. Single is the
                // built-in float, so no formatter for it is registered here.
                Formatter<DefaultResolver, global::Wish.StatType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.StatTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.StatType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.StatTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.StatType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableStatTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.StatType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.StatType>());
                Formatter<DefaultResolver, global::Wish.TreeState>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TreeStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TreeState>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.TreeStateEqualityComparer());
                Formatter<DefaultResolver, global::Wish.TreeState?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableTreeStateFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TreeState?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.TreeState>());
                Formatter<DefaultResolver, global::Wish.Race>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.RaceFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Race>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.RaceEqualityComparer());
                Formatter<DefaultResolver, global::Wish.Race?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableRaceFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Race?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.Race>());
                Formatter<DefaultResolver, global::Wish.DialogueType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.DialogueTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DialogueType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.DialogueTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.DialogueType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableDialogueTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.DialogueType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.DialogueType>());
                Formatter<DefaultResolver, global::Wish.MultiplayerPlatform>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.MultiplayerPlatformFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MultiplayerPlatform>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.MultiplayerPlatformEqualityComparer());
                Formatter<DefaultResolver, global::Wish.MultiplayerPlatform?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableMultiplayerPlatformFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.MultiplayerPlatform?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.MultiplayerPlatform>());
                // TextSizer.Mode is another nested type, which gives TextSizer_ModeFormatter and
                // its Nullable counterpart.
                Formatter<DefaultResolver, global::Wish.TextSizer.Mode>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TextSizer_ModeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TextSizer.Mode>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.TextSizer_ModeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.TextSizer.Mode?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableTextSizer_ModeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TextSizer.Mode?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.TextSizer.Mode>());
                Formatter<DefaultResolver, global::Wish.PlaceableTileType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.PlaceableTileTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PlaceableTileType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.PlaceableTileTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.PlaceableTileType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullablePlaceableTileTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.PlaceableTileType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.PlaceableTileType>());
                // FarmingTileInfo and TileInfo receive the same four calls as the types above.
                // Their nullable forms therefore use dedicated Nullable formatters and
                // NullableEqualityComparer, not the NullableStructFormatter wrapper used for the
                // SerializedVector and Stat types below.
                Formatter<DefaultResolver, global::Wish.FarmingTileInfo>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FarmingTileInfoFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FarmingTileInfo>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.FarmingTileInfoEqualityComparer());
                Formatter<DefaultResolver, global::Wish.FarmingTileInfo?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableFarmingTileInfoFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.FarmingTileInfo?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.FarmingTileInfo>());
                Formatter<DefaultResolver, global::Wish.TileInfo>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TileInfoFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TileInfo>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.TileInfoEqualityComparer());
                Formatter<DefaultResolver, global::Wish.TileInfo?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableTileInfoFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.TileInfo?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.TileInfo>());
                Formatter<DefaultResolver, global::Wish.Speed>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.SpeedFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Speed>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.SpeedEqualityComparer());
                Formatter<DefaultResolver, global::Wish.Speed?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableSpeedFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.Speed?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.Speed>());
                // LiquidType is the last type registered with the four-call pattern.
                Formatter<DefaultResolver, global::Wish.LiquidType>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.LiquidTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.LiquidType>.Register(new global::ZeroFormatter.DynamicObjectSegments.Wish.LiquidTypeEqualityComparer());
                Formatter<DefaultResolver, global::Wish.LiquidType?>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NullableLiquidTypeFormatter<DefaultResolver>());
                ZeroFormatter.Comparers.ZeroFormatterEqualityComparer<global::Wish.LiquidType?>.Register(new global::ZeroFormatter.Comparers.NullableEqualityComparer<global::Wish.LiquidType>());
                // Start of the run that gives each type one formatter and nothing else. No
                // equality comparer and no nullable form is registered for any type from here
                // through UserSettings, nor for Wish.Item further down.
                Formatter<DefaultResolver, global::Wish.RecordPlayerData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.RecordPlayerDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.CropSaveData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.CropSaveDataFormatter<DefaultResolver>());
                // ItemAmount and ItemCraftInfo get their formatters here. Further down they are
                // also element types of the list registrations, and ItemAmount of the collection
                // registration as well.
                Formatter<DefaultResolver, global::Wish.ItemAmount>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemAmountFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.ItemCraftInfo>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemCraftInfoFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.CraftingTableData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.CraftingTableDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.ItemRecipeInput>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemRecipeInputFormatter<DefaultResolver>());
                // FenceData and FenceGateData are registered as two separate types, each with its
                // own formatter class.
                Formatter<DefaultResolver, global::Wish.FenceData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FenceDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.FenceGateData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FenceGateDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.ForageableSaveData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ForageableSaveDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.HouseData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.HouseDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.TreasureChestData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TreasureChestDataFormatter<DefaultResolver>());
                // ButtonData is the value type of the Button-keyed dictionary, and Profession on
                // the next line is the value type of the ProfessionType-keyed dictionary. Both are
                // registered before those dictionary calls.
                Formatter<DefaultResolver, global::Wish.ButtonData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ButtonDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.Profession>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ProfessionFormatter<DefaultResolver>());
                // InventoryItemData is later the value type of the Int16-keyed dictionary
                // registration.
                Formatter<DefaultResolver, global::Wish.InventoryItemData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.InventoryItemDataFormatter<DefaultResolver>());
                // Each of these item types gets its own formatter class: ArmorItem, NormalItem,
                // FoodItem, FishItem, CropItem and WateringCanItem here, and AnimalItem and
                // PetItem a few lines down. Wish.Item itself is registered separately, after the
                // struct block.
                Formatter<DefaultResolver, global::Wish.ArmorItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ArmorItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.NormalItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.NormalItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.FoodItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FoodItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.FishItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FishItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.CropItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.CropItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.WateringCanItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.WateringCanItemFormatter<DefaultResolver>());
                // AnimalPositionData and PetPositionData, two lines below, are element types of
                // the list registrations further down. Here each gets its own formatter.
                Formatter<DefaultResolver, global::Wish.AnimalPositionData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AnimalPositionDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.AnimalItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AnimalItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.PetPositionData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.PetPositionDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.PetItem>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.PetItemFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.FishingData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.FishingDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.CrossbowData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.CrossbowDataFormatter<DefaultResolver>());
                // LightningSpellData is nested in Wish.LightningSpell, so its formatter is
                // LightningSpell_LightningSpellDataFormatter. No nullable form is registered for
                // it.
                Formatter<DefaultResolver, global::Wish.LightningSpell.LightningSpellData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.LightningSpell_LightningSpellDataFormatter<DefaultResolver>());
                // MailData is later the value type of the String-keyed mail dictionary.
                Formatter<DefaultResolver, global::Wish.MailData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.MailDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.CharacterData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.CharacterDataFormatter<DefaultResolver>());
                // DecorationPositionData is the value type of the dictionaries keyed by the
                // three-part UInt16, UInt16, SByte key tuple, both directly and inside the
                // Int16-keyed outer dictionary.
                Formatter<DefaultResolver, global::Wish.DecorationPositionData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.DecorationPositionDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.WorldData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.WorldDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.GameSaveData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.GameSaveDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.ChestData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ChestDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.TreeData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TreeDataFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.AnimalEvent>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.AnimalEventFormatter<DefaultResolver>());
                Formatter<DefaultResolver, global::Wish.TreeSaveData>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.TreeSaveDataFormatter<DefaultResolver>());
                // UserSettings ends the formatter-only run.
                Formatter<DefaultResolver, global::Wish.UserSettings>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.UserSettingsFormatter<DefaultResolver>());
                // Start of five types handled differently: SerializedVector2Int,
                // SerializedVector3, SerializedVector2, SerializedVector4Int and Stat. Each
                // formatter is kept in a local so that the same instance is registered for T and
                // then passed to the NullableStructFormatter constructor that is registered for
                // T?. No equality comparer is registered for any of the five.
                var wish_SerializedVector2IntFormatter = new ZeroFormatter.DynamicObjectSegments.Wish.SerializedVector2IntFormatter<DefaultResolver>();
                Formatter<DefaultResolver, global::Wish.SerializedVector2Int>.Register(wish_SerializedVector2IntFormatter);
                // The wrapper is the generic NullableStructFormatter from
                // ZeroFormatter.Formatters, closed over DefaultResolver and the underlying type.
                // It is not a per-type Nullable class like the ones in the four-call groups.
                Formatter<DefaultResolver, global::Wish.SerializedVector2Int?>.Register(new ZeroFormatter.Formatters.NullableStructFormatter<DefaultResolver, global::Wish.SerializedVector2Int>(wish_SerializedVector2IntFormatter));
                var wish_SerializedVector3Formatter = new ZeroFormatter.DynamicObjectSegments.Wish.SerializedVector3Formatter<DefaultResolver>();
                Formatter<DefaultResolver, global::Wish.SerializedVector3>.Register(wish_SerializedVector3Formatter);
                Formatter<DefaultResolver, global::Wish.SerializedVector3?>.Register(new ZeroFormatter.Formatters.NullableStructFormatter<DefaultResolver, global::Wish.SerializedVector3>(wish_SerializedVector3Formatter));
                // SerializedVector2 is later the value type of the Int32-keyed dictionary. Its
                // plain formatter is registered here before that dictionary call.
                var wish_SerializedVector2Formatter = new ZeroFormatter.DynamicObjectSegments.Wish.SerializedVector2Formatter<DefaultResolver>();
                Formatter<DefaultResolver, global::Wish.SerializedVector2>.Register(wish_SerializedVector2Formatter);
                Formatter<DefaultResolver, global::Wish.SerializedVector2?>.Register(new ZeroFormatter.Formatters.NullableStructFormatter<DefaultResolver, global::Wish.SerializedVector2>(wish_SerializedVector2Formatter));
                var wish_SerializedVector4IntFormatter = new ZeroFormatter.DynamicObjectSegments.Wish.SerializedVector4IntFormatter<DefaultResolver>();
                Formatter<DefaultResolver, global::Wish.SerializedVector4Int>.Register(wish_SerializedVector4IntFormatter);
                Formatter<DefaultResolver, global::Wish.SerializedVector4Int?>.Register(new ZeroFormatter.Formatters.NullableStructFormatter<DefaultResolver, global::Wish.SerializedVector4Int>(wish_SerializedVector4IntFormatter));
                // Stat is registered through the shared-instance path. StatType and StatIncrease
                // go through the four-call pattern instead.
                var wish_StatFormatter = new ZeroFormatter.DynamicObjectSegments.Wish.StatFormatter<DefaultResolver>();
                Formatter<DefaultResolver, global::Wish.Stat>.Register(wish_StatFormatter);
                Formatter<DefaultResolver, global::Wish.Stat?>.Register(new ZeroFormatter.Formatters.NullableStructFormatter<DefaultResolver, global::Wish.Stat>(wish_StatFormatter));
                // Wish.Item gets a single formatter, placed after the struct block and before the
                // generic registrations. Its own formatter class is separate from those of the
                // item types above.
                Formatter<DefaultResolver, global::Wish.Item>.Register(new ZeroFormatter.DynamicObjectSegments.Wish.ItemFormatter<DefaultResolver>());
                // Key-tuple registrations. The type arguments are the resolver followed by the
                // element types. The two tuples registered here, UInt16 with UInt16 and UInt16
                // with UInt16 and SByte, are exactly the key types of the tuple-keyed dictionaries
                // below, and both calls come before those dictionaries.
                Formatter.RegisterKeyTuple<DefaultResolver, UInt16, UInt16>();
                // The third element is SByte, so that part of the key covers -128 to 127, while
                // the two UInt16 parts cover 0 to 65535.
                Formatter.RegisterKeyTuple<DefaultResolver, UInt16, UInt16, SByte>();
                // List registrations take the resolver and the element type. All four element
                // types, AnimalPositionData, ItemAmount, ItemCraftInfo and PetPositionData, have
                // their own formatters registered above.
                Formatter.RegisterList<DefaultResolver, global::Wish.AnimalPositionData>();
                // ItemAmount appears here as a list element and again at the end in a collection
                // registration that names List<ItemAmount> explicitly. These are two separate
                // calls with different generic helpers.
                Formatter.RegisterList<DefaultResolver, global::Wish.ItemAmount>();
                Formatter.RegisterList<DefaultResolver, global::Wish.ItemCraftInfo>();
                Formatter.RegisterList<DefaultResolver, global::Wish.PetPositionData>();
                // Dictionary registrations take the resolver, then the key type, then the value
                // type. Each distinct closed pair needs its own call. For example, Int32 keys
                // appear in four calls, paired with Boolean, Byte[], SerializedVector2 and Int32.
                Formatter.RegisterDictionary<DefaultResolver, Byte, String>();
                // Both the Button key and the ButtonData value have formatters registered above,
                // and Button also has comparers, including its nullable form.
                Formatter.RegisterDictionary<DefaultResolver, global::Wish.Button, global::Wish.ButtonData>();
                Formatter.RegisterDictionary<DefaultResolver, global::Wish.ProfessionType, global::Wish.Profession>();
                Formatter.RegisterDictionary<DefaultResolver, global::Wish.StatType, Single>();
                // The KeyTuple type here must match the three-part tuple from the key-tuple
                // registrations exactly. This closed dictionary type is also reused as the value
                // type of an Int16-keyed outer dictionary further down.
                Formatter.RegisterDictionary<DefaultResolver, KeyTuple<UInt16, UInt16, SByte>, global::Wish.DecorationPositionData>();
                // The two-part tuple dictionary with Byte values is also the inner value type of
                // another Int16-keyed outer dictionary below.
                Formatter.RegisterDictionary<DefaultResolver, KeyTuple<UInt16, UInt16>, Byte>();
                Formatter.RegisterDictionary<DefaultResolver, Int32, Boolean>();
                // Byte[] values are registered as part of the dictionary type. No separate call
                // here registers Byte[] by itself. The same value type appears again with String
                // keys.
                Formatter.RegisterDictionary<DefaultResolver, Int32, Byte[]>();
                Formatter.RegisterDictionary<DefaultResolver, Int32, global::Wish.SerializedVector2>();
                Formatter.RegisterDictionary<DefaultResolver, Int32, Int32>();
                // A nested dictionary. The outer value type is exactly the
                // Dictionary<KeyTuple<UInt16, UInt16, SByte>, DecorationPositionData> registered
                // above. The inner dictionary call comes earlier in the sequence than this outer
                // one.
                Formatter.RegisterDictionary<DefaultResolver, Int16, Dictionary<KeyTuple<UInt16, UInt16, SByte>, global::Wish.DecorationPositionData>>();
                // Same nesting as the line above, but the inner dictionary is the two-part tuple
                // to Byte one registered above.
                Formatter.RegisterDictionary<DefaultResolver, Int16, Dictionary<KeyTuple<UInt16, UInt16>, Byte>>();
                Formatter.RegisterDictionary<DefaultResolver, Int16, global::Wish.InventoryItemData>();
                // String to Byte[] is registered here on its own. It is also the inner value type
                // of the String to Dictionary<String, Byte[]> registration two lines down.
                Formatter.RegisterDictionary<DefaultResolver, String, Byte[]>();
                Formatter.RegisterDictionary<DefaultResolver, String, Single>();
                // Outer dictionary whose value is the String to Byte[] dictionary registered
                // above. As with the Int16 nestings, the inner type's call comes first.
                Formatter.RegisterDictionary<DefaultResolver, String, Dictionary<String, Byte[]>>();
                // String keys paired with MailData, whose formatter is registered in the
                // formatter-only run above.
                Formatter.RegisterDictionary<DefaultResolver, String, global::Wish.MailData>();
                // Last registration in the block. The collection helper takes the element type and
                // the concrete collection type, List<ItemAmount>, as separate type arguments.
                // ItemAmount also has its own formatter and a list registration above. After this
                // call the method returns with the flag already true, so later calls do nothing.
                Formatter.RegisterCollection<DefaultResolver, global::Wish.ItemAmount, List<global::Wish.ItemAmount>>();
            }
        }
    }
}
