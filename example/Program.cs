/*
 * Creates a native facade through the library's own export and hands it to a ManagedFacade. It
 * then runs the calls an add-in makes in order: set switches, fill the cache for one sheet, and
 * read back block infos, one block and the gathered connection names. Last it selects references,
 * registers a function and shuts down.
 */
using System;
using System.Runtime.InteropServices;
using FPMXlClientCli;

// Does the host's part: makes the native client's facade (here the stand-in's) and hands it over,
// then uses a ManagedFacade as the add-in would.
static class Program
{
   [DllImport("FPMXlClient")]
   static extern IntPtr createNativeFacade ();

   static void Main ()
   {
      var facade = new ManagedFacade ();
      Console.WriteLine ($"Initialize: {facade.Initialize (createNativeFacade ())}");

      facade.SetIgnoreComments (true);
      facade.SetGatherDataToSubmit (true);
      Console.WriteLine ($"IgnoreComments: {facade.GetIgnoreComments ()}, GatherDataToSubmit: {facade.GetGatherDataToSubmit ()}");

      // Gathering must be on before the fill, or the connections named in the rows are not
      // recorded.
      facade.SetGatherConnections (true);
      facade.BeginPopulatingCache (true, "Sheet1");
      // Each row is function, connection, then the block's values; the sheet comes from
      // BeginPopulatingCache, and the null becomes an empty cell.
      int stored = facade.UpdateCache (new object [,] { { "EVGET", "Finance", "Sales", 1200.5, true },
                                                        { "EVDRE", "Planning", "Costs", 830.0, null } });
      facade.EndPopulatingCache ();
      Console.WriteLine ($"UpdateCache stored {stored} rows");

      string [,] infos = facade.GetBlockInfos (new [] { "EVGET", "EVDRE" });
      for (int r = 0; r < infos.GetLength (0); r++)
         Console.WriteLine ($"Block: {infos[r, 0]} on {infos[r, 1]} via {infos[r, 2]}");
      // Returns the EVGET row's values after its connection, Sales, 1200.5 and true, which print
      // as String, Double and Boolean.
      object [,] block = facade.GetBlock ("EVGET", "Sheet1", "Finance");
      for (int c = 0; c < block.GetLength (1); c++)
         Console.WriteLine ($"EVGET cell {c}: {block[0, c] ?? "(empty)"} ({block[0, c]?.GetType ().Name ?? "null"})");

      object [,] connections = facade.GetConnectionsName ();
      for (int r = 0; r < connections.GetLength (0); r++)
         Console.WriteLine ($"Connection: {connections[r, 0]}");

      // Only the first two references are read, and both are non-empty, so 2 is printed; the third
      // lies past nbRef.
      Console.WriteLine ($"EPMSelectRange kept {facade.EPMSelectRange (2, "Sheet1!A1:B2", "Sheet1!D4", "Sheet1!Z9", null, null, null, null)} references");
      Console.WriteLine ($"RegisterEPMXllFn id: {facade.RegisterEPMXllFn ("EPMMemberDesc", "QQ", "member", "EPM", "Reads a member's description",
         "Member", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null)}");

      facade.Shutdown ();
      Console.WriteLine ("Shutdown");
   }
}
