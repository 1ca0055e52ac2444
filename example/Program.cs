// Example host: does the host's part (kernel, drive, function manager, parameter model), runs the autotune
// function once and prints its result and the drive's F400.
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using ATV212Autotune;
using DD.FM.Architecture;
using DD.SysDev.Device;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        DeviceBrick device = new DeviceBrick(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drive.txt"));
        Kernel kernel = new Kernel("ATV212");
        kernel.ElementsProvider.Add("ATV212#FunctionModule#FunctionModule.DD.UserFunctions", new FunctionsManagerBrick(kernel));
        kernel.ElementsProvider.Add("ATV212#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel", device.ParametersManager);
        ATV212AutotuneFunction function = new ATV212AutotuneFunction(kernel, device);
        Console.WriteLine("Autotune: " + function.Execute());
        Console.WriteLine("F400 = " + device.ParametersManager.GetAttribute("MDL#DeviceParameters|CFG#RAM|PRM#F400|ATB#Value").AsString());
    }
}
