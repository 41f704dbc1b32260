/*
 * Registers two singletons: the recommendation handler collection keyed by strategy id, and the
 * recovery panel message handlers keyed by message type. The message singleton wires the
 * ApplySuggestion handler to the recommendation collection through the resolver, so applying a
 * suggestion from the recovery panel ends in RecommendationHandlerCollection.Handle. Every handler
 * is registered as a factory taking a resolver, so its services are looked up when the handler is
 * built rather than at registration.
 */
using UiPath.Shared.Activities.Design.Contracts;
using UiPath.UIAutomationCore.Services.Contracts;
using UiPath.UIAutomationNext.Activities.Design.Services;
using UiPath.UIAutomationNext.Activities.Design.Services.Contracts;
using UiPath.UIAutomationNext.Contracts;
using UiPath.UIAutomationNext.Logger;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers;
using UiPath.UIAutomationNext.Shared.RecoveryPanel.RecommendationHandlers.MessageHandlers;
using DownloadImage = UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages.DownloadImage;
using PreviewImage = UiPath.UIAutomationNext.Shared.RecoveryPanel.Messages.PreviewImage;

namespace UiPath.UIAutomationNext.Activities.Design.RecommendationHandlers;

internal static class RegisterRecommendationHandlers
{
    public static void Register(IServiceRegister register)
    {
        // The collection and its id table are built inside the singleton factory, so a duplicate
        // id throws when the collection is first resolved, not when Register runs.
        register.RegisterSingleton<IRecommendationHandlerCollection>(resolver =>
        {
            var handlerCollection =
                new RecommendationHandlerCollection(resolver, resolver.Get<IDispatcherService>());
        
            // Ids are matched against the analysis information id of incoming requests, and each
            // maps to exactly one handler factory.
            handlerCollection.AddHandler(
                "275B367D-12D9-4E08-B82D-B9306387E316",
                r => new AlternativeOriginalTargetHandler(r.Get<IDispatcherService>()));
            
            handlerCollection.AddHandler(
                "AA72E319-8F9D-455F-98F6-BAACA69487F4",
                r => new AlternativeResponsiveTargetHandler(r.Get<IDispatcherService>()));
            
            // One shared factory serves the seven ids below; each Handle call still creates a new
            // AlternativeTargetSetHandler.
            Func<IServiceResolver, IRecommendationHandler> alternativeTargetSetHandlerFactory = r => new AlternativeTargetSetHandler(
                r.Get<IArgumentStringViewService>(),
                r.Get<IDispatcherService>(),
                r.Get<IScreenshotService>(),
                r.Get<IWorkflowService>());

            handlerCollection.AddHandler(
                "DC5BE90D-622B-4C2A-92FF-164959AC3CA1",
                alternativeTargetSetHandlerFactory);
            
            handlerCollection.AddHandler(
                "4893EDCC-524F-46EA-980E-1517AA16167A",
                alternativeTargetSetHandlerFactory);
            
            handlerCollection.AddHandler(
                "0F602E27-0BB3-4577-B42F-35B9CF9944C5",
                alternativeTargetSetHandlerFactory);
            
            handlerCollection.AddHandler(
                "C7958FBB-9B3D-4CD9-B7A0-FA063989B1F1",
                alternativeTargetSetHandlerFactory);
            
            handlerCollection.AddHandler(
                "B3CC6F0A-88D6-4FC8-821A-DFDAC89DB5E1",
                alternativeTargetSetHandlerFactory);
            
            handlerCollection.AddHandler(
                "17295EE3-D9C9-4618-81DB-995EDE25DA36",
                alternativeTargetSetHandlerFactory);
        
            handlerCollection.AddHandler(
                "05D8BFA4-6898-46AD-89F5-9EBBC7E1E58A",
                alternativeTargetSetHandlerFactory);
            
            return handlerCollection;
        });

        // The registered type is inferred from the lambda's return type,
        // RecoveryPanelMessageHandlers, so consumers resolve that concrete type.
        register.RegisterSingleton(resolver =>
        {
            var recoveryPanelInterceptor = new RecoveryPanelMessageHandlers(resolver);
            
            recoveryPanelInterceptor.Register<DownloadImage>(r => new DownloadImageMessageHandler(
                r.Get<ITaggedLoggerFactory>(),
                r.Get<IWindowService>()));

            // Opening a job and opening a video recording both go to an
            // OpenInOrchestratorMessageHandler, with each registration building its own instance.
            recoveryPanelInterceptor.Register<Shared.RecoveryPanel.Messages.OpenJobInOrchestrator>(r => new OpenInOrchestratorMessageHandler(
                r.Get<IDriverBrowserService>(),
                r.Get<ITaggedLoggerFactory>()));
            
            recoveryPanelInterceptor.Register<Shared.RecoveryPanel.Messages.OpenVideoRecording>(r => new OpenInOrchestratorMessageHandler(
                r.Get<IDriverBrowserService>(),
                r.Get<ITaggedLoggerFactory>()));
            
            recoveryPanelInterceptor.Register<Shared.RecoveryPanel.Messages.PreviewImage>(r => new PreviewImageMessageHandler(
                r.Get<IImageViewerService>()));

            // This handler depends on the recommendation collection singleton registered above,
            // linking panel suggestions to strategy handlers.
            recoveryPanelInterceptor.Register<Shared.RecoveryPanel.Messages.ApplySuggestion>(r =>
                new ApplySuggestionMessageHandler(
                    r.Get<ITaggedLoggerFactory>(),
                    r.Get<IRecommendationHandlerCollection>(),
                    r.Get<IWorkflowService>(),
                    r.Get<IUIATelemetryService>()));
            
            // Feedback messages need only the telemetry service.
            recoveryPanelInterceptor.Register<Shared.RecoveryPanel.Messages.Feedback>(r =>
                new FeedbackMessageHandler(
                    r.Get<IUIATelemetryService>()));
            
            return recoveryPanelInterceptor;
        });
    }
}
