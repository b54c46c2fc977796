// The start: plays the phone's part for the app on this machine – sets up the platform stand-in,
// creates the real App, starts it and prints each page shown (alerts print from the platform).
using StubPlatform;

PhonePlatform.Init();
DeviceServices.Register();
var app = new Lornefen.App();
app.PageAppearing += (s, page) => Console.WriteLine($"Page: {page.GetType().Name}");
PhonePlatform.Start(app);
Console.WriteLine("Lornefen is running. Press Enter to quit.");
Console.ReadLine();
