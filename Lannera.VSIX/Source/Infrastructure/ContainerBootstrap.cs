/*
 * Builds one Autofac container at startup and publishes it through CommonServiceLocator, so code
 * that cannot take constructor arguments can still resolve services. Configure must run before any
 * ServiceLocator lookup. Shared services are registered as singletons, and editor adapters get a
 * new instance on each resolve. A catch-all source builds any concrete class that has no
 * registration of its own.
 */
using Autofac;
using Autofac.Features.ResolveAnything;
using Lannera.VSIX.Source.Adapters;
using Lannera.VSPlugin.Core.Contracts.Services;
using Lannera.VSPlugin.Core.Contracts.VisualStudio;
using Lannera.VSPlugin.Core.Contracts.Views;
using Lannera.VSPlugin.Core.Source.Infrastructure.Container;
using Lannera.VSPlugin.Core.Source.Infrastructure.Logging;
using Lannera.VSPlugin.Core.Source.Services.Tern;
using Lannera.VSPlugin.Core.Source.Services.License;
using CommonServiceLocator;
using Lannera.VSPlugin.Core.Contracts.DTO;
using Lannera.VSPlugin.Core.Contracts.Infrastructure;
using Lannera.VSPlugin.Core.Source.Infrastructure.Mapping;

namespace Lannera.VSIX.Source.Infrastructure
{
    public static class ContainerBootstrap
    {      
        /// <summary>
        /// Holds the built container; each call to Configure replaces it.
        /// </summary>
        static IContainer _container;

        public static void Configure()
        {
            _container = CreateContainer();
        }

        static IContainer CreateContainer()
        {
            var builder = new ContainerBuilder();

            //logger
            builder.RegisterModule<NLogModule>();           
            // Registers every type in the assembly that holds ExtAppInfo under all the interfaces
            // it implements. In Autofac the last registration for an interface wins, so the
            // explicit registrations below override these.
            builder.RegisterAssemblyTypes(typeof(ExtAppInfo).Assembly).AsImplementedInterfaces();

            //services
            builder.RegisterType<LicenseViewAdapter>().As<ILicenseView>().SingleInstance();           
            // SingleInstance shares one instance for the life of the container, so any state in
            // these services is kept across callers.
            builder.RegisterType<TernService>().As<IParserService>().SingleInstance();
            builder.RegisterType<LicenseService>().As<ILicenseService>().SingleInstance();
            builder.RegisterType<FileMonitor>().As<IFileMonitor>().SingleInstance();

            //services
            builder.RegisterType<NLogProvider>().As<ILoggerProvider>().SingleInstance();
            // No lifetime is given, so Autofac's default applies and each resolve creates a new
            // adapter.
            builder.RegisterType<StatusBarAdapter>().As<IStatusBar>();
            builder.RegisterType<OutputWindowAdapter>().As<IOutputWindow>();
            builder.RegisterType<MessageBoxAdapter>().As<IMessageBox>();
            builder.RegisterType<SolutionAdapter>().As<ISolution>();
            builder.RegisterType<CmdLocationViewAdapter>().As<ICmdLocationView>();
            builder.RegisterType<TypeDtoMapper>().As<IMapper<System.Reflection.TypeInfo, TypeDto>>();

            // Lets the container build concrete classes that were never registered, resolving
            // their constructor dependencies from the registrations above.
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());

            var container = builder.Build();

            // The locator is wired up before the container is returned, so lookups work as soon as
            // Configure finishes.
            ConfigureServiceLocator(container);
            return container;
        }

        static void ConfigureServiceLocator(IContainer container)
        {
            var autofacLocator = new AutofacServiceLocator(container);

            ServiceLocator.SetLocatorProvider(() => autofacLocator);
        }
    }
}
