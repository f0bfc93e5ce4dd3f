// Runner: does Revit's part for one ribbon button, on the stand-in Revit API. It opens a model file, loads the
// add-in assembly, creates the command class that the button names from its full name, runs it with that
// document active (and the given element ids as the current selection), prints the result and saves the model.
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Runner
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: Runner.exe <model file> <add-in assembly> <command class> [selected element ids...]");
                return 2;
            }
            var result = Run(args[0], args[1], args[2], args.Skip(3).Select(long.Parse).ToArray());
            return result == Result.Failed ? 1 : 0;
        }

        public static Result Run(string modelPath, string assemblyPath, string className, params long[] selectedIds)
        {
            var uiApplication = new UIApplication(new Application());
            var uiDocument = uiApplication.OpenAndActivateDocument(modelPath);
            uiDocument.Selection.SetElementIds(selectedIds.Select(id => new ElementId(id)).ToList());

            var type = Assembly.LoadFrom(assemblyPath).GetType(className, true);
            if (type.GetCustomAttribute<TransactionAttribute>() == null)
                throw new InvalidOperationException(className + " has no Transaction attribute, so Revit won't run it.");
            var command = (IExternalCommand)Activator.CreateInstance(type);

            string message = "";
            var result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
            Console.WriteLine($"Result: {result}" + (string.IsNullOrEmpty(message) ? "" : $" ({message})"));
            uiDocument.Document.Save();
            return result;
        }
    }
}
