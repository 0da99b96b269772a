// Stand-in for the web browser with the Silverlight plug-in, and for the site the page came from.
// Starts the site on 127.0.0.1 (the port is the first argument, 8080 when none is given) and the
// game, then reads typed commands, one a line, until "quit" or the end of the input.
using System;
using StandIn;

int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
using Site site = new Site(port);
Browser browser = new Browser(new Uri(site.Address, "Asteriod_Lander.html"));
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
    Console.Write(browser.Run(line));
