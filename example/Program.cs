// Does the AME host's part: runs in its own folder, passes one string to AME_Function and prints the answer.
System.Environment.CurrentDirectory = System.AppContext.BaseDirectory;
// Only the first argument is passed on; with no arguments, args[0] throws.
System.Console.WriteLine(new CommonCsharpInterface.CommonCsharpInterface().AME_Function(args[0]));
