/*
 * Checks the ManagedFacade contract against the native library: the handle lifecycle, switches set
 * through one instance and read through another, cache fills and clears, connection gathering,
 * reference selection and function registration. xunit builds a new class instance for each test.
 * The constructor therefore hands a newly created native facade to the shared handle before each
 * one.
 */
using System;
using System.Runtime.InteropServices;
using FPMXlClientCli;
using Xunit;

// The native facade is process-wide, so all tests stay in this one class, which xunit runs in sequence.
public class ManagedFacadeTests
{
   [DllImport("FPMXlClient")]
   static extern IntPtr createNativeFacade ();

   /// <summary>
   /// Two instances show that state lives behind the shared handle, not in either object.
   /// </summary>
   readonly ManagedFacade facade = new ManagedFacade ();
   readonly ManagedFacade other = new ManagedFacade ();

   public ManagedFacadeTests ()
   {
      facade.Initialize (createNativeFacade ());
   }

   /// <summary>
   /// Setting true then false catches a switch stuck at either value.
   /// </summary>
   static void SetAndReadBack (params (Action<bool> set, Func<bool> get)[] switches)
   {
      foreach (var (set, get) in switches)
      {
         set (true);
         Assert.True (get ());
         set (false);
         Assert.False (get ());
      }
   }

   void Fill (string sheet, object [,] values)
   {
      // clearCache false lets successive fills in one test add up.
      facade.BeginPopulatingCache (false, sheet);
      facade.UpdateCache (values);
      facade.EndPopulatingCache ();
   }

   [Fact]
   public void InitializeKeepsTheFacadeUntilShutdown ()
   {
      // A zero handle is refused yet stored, so the next lines must hand over a real facade.
      Assert.False (facade.Initialize (IntPtr.Zero));
      IntPtr native = createNativeFacade ();
      Assert.True (facade.Initialize (native));
      Assert.Equal (native, CliCppWrapper.getNativeFacade ());
      facade.Shutdown ();
      Assert.Equal (IntPtr.Zero, CliCppWrapper.getNativeFacade ());
   }

   [Fact]
   public void CommentSwitchesAreSharedByEveryFacade ()
   {
      SetAndReadBack ((facade.SetIgnoreComments, other.GetIgnoreComments),
                      (facade.SetCommentFunctionCalled, other.GetCommentFunctionCalled),
                      (facade.SetCommentSendFunctionCalled, other.GetCommentSendFunctionCalled),
                      (facade.SetGatherCommentsToSubmit, other.GetGatherCommentsToSubmit),
                      (facade.SetStopCachingSaveComments, other.GetStopCachingSaveComments));
   }

   [Fact]
   public void DataSwitchesAreSharedByEveryFacade ()
   {
      SetAndReadBack ((facade.SetIgnoreData, other.GetIgnoreData),
                      (facade.SetDataFunctionCalled, other.GetDataFunctionCalled),
                      (facade.SetDataSendFunctionCalled, other.GetDataSendFunctionCalled),
                      (facade.SetGatherDataToSubmit, other.GetGatherDataToSubmit));
   }

   [Fact]
   public void UpdateCacheStoresRowsOnlyWhileAFillIsOpenAndTheCacheActive ()
   {
      object [,] rows = { { "EVGET", "Conn", 1.0 }, { "EVGET", "Conn", 2.0 } };
      Assert.Equal (0, facade.UpdateCache (rows));
      facade.BeginPopulatingCache (true, "Sheet1");
      Assert.Equal (2, facade.UpdateCache (rows));
      facade.SetCacheDeactivated (true);
      // The switch set through facade is seen through other. From then on rows are refused, even
      // inside an open fill.
      Assert.True (other.GetCacheDeactivated ());
      Assert.Equal (0, facade.UpdateCache (rows));
      facade.EndPopulatingCache ();
   }

   [Fact]
   public void CachedBlocksComeBackTyped ()
   {
      object [,] rows = { { "EVGET", "Conn", "Text", 2.5, true, null }, { "EVDRE", "Conn", 1.0, 2.0, 3.0, 4.0 } };
      // A 1-based array, as a range's values can be; Array.Copy fills it in flat row order, so it
      // holds the same rows.
      var oneBased = (object [,])Array.CreateInstance (typeof (object), new [] { 2, 6 }, new [] { 1, 1 });
      Array.Copy (rows, oneBased, rows.Length);
      Fill ("Sheet1", oneBased);
      // EVDRE was not asked for and EVSND was never cached, so only the EVGET entry comes back,
      // with the sheet from the fill.
      Assert.Equal (new [,] { { "EVGET", "Sheet1", "Conn" } }, facade.GetBlockInfos (new [] { "EVGET", "EVSND" }));
      // The function and connection columns are dropped; each value keeps its type, and the null
      // stays null.
      Assert.Equal (new object [,] { { "Text", 2.5, true, null } }, facade.GetBlock ("EVGET", "Sheet1", "Conn"));
   }

   [Fact]
   public void ClearsDropOnlyTheirEntries ()
   {
      Fill ("Sheet1", new object [,] { { "EVPRO", "A", 1.0 }, { "EVPRO", "B", 2.0 }, { "EVDRE", "A", 3.0 } });
      string [] functions = { "EVPRO", "EVDRE" };
      // Removes the EVPRO row on A only; EVPRO on B and EVDRE on A remain.
      facade.ClearEVPROCacheForSpecificConnection ("A");
      Assert.Equal (new [,] { { "EVDRE", "Sheet1", "A" }, { "EVPRO", "Sheet1", "B" } }, facade.GetBlockInfos (functions));
      facade.ClearEVPROCache ();
      Assert.Equal (new [,] { { "EVDRE", "Sheet1", "A" } }, facade.GetBlockInfos (functions));
      facade.ClearCache ();
      Assert.Empty (facade.GetBlockInfos (functions));
   }

   [Fact]
   public void ConnectionsAreGatheredOnceEachWhileAsked ()
   {
      // Filled before gathering is on, so Skipped is never listed.
      Fill ("Sheet1", new object [,] { { "EVGET", "Skipped", 1.0 } });
      facade.SetGatherConnections (true);
      Assert.True (other.GetGatherConnections ());
      Fill ("Sheet1", new object [,] { { "EVGET", "A", 1.0 }, { "EVGET", "B", 2.0 }, { "EVDRE", "A", 3.0 } });
      // A appears in two rows but is listed once.
      Assert.Equal (new object [,] { { "A" }, { "B" } }, facade.GetConnectionsName ());
   }

   [Fact]
   public void MemberIDsAreStoredAndCleared ()
   {
      facade.SetStoreEPMOlapMemberIDs (true);
      Assert.True (other.GetStoreEPMOlapMemberIDs ());
      Fill ("Sheet1", new object [,] { { "EVGET", "A", "[Account].[Sales]" } });
      // Only checks that storing with member IDs on and clearing the map complete.
      facade.ClearIDMap ();
   }

   [Fact]
   public void SelectRangeKeepsTheNonEmptyAmongTheFirstNbRef ()
   {
      // Of the first three references, the empty second is not counted, and C3 lies past nbRef.
      Assert.Equal (2, facade.EPMSelectRange (3, "A1", "", "B2", "C3", null, null, null));
   }

   [Fact]
   public void RegisterEPMXllFnCountsFromOneAndRefusesAnEmptyName ()
   {
      Func<string, int> register = name => facade.RegisterEPMXllFn (name, "QQ", "member", "EPM", "Reads a member",
         "Member", null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
      Assert.Equal (1, register ("EPMMemberDesc"));
      // A refused name returns 0 and uses no id, so the next registration gets 2.
      Assert.Equal (0, register (""));
      Assert.Equal (2, register ("EPMMemberID"));
   }
}
