/*
 * Forwards each call to CliCppWrapper, reading the shared native handle at call time. Behaviour
 * therefore depends on whichever facade was last passed to Initialize, not on this instance.
 * Initialize must come before the other calls, and Shutdown clears the handle for every instance.
 * Fixed lists of string parameters are packed into arrays before crossing to native code.
 */
using System;
using System.Runtime.InteropServices;

namespace FPMXlClientCli
{
   public partial class ManagedFacade
   {
      /// <summary>
      /// Keeps the native facade the host hands over, for every ManagedFacade to reach.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool Initialize ( IntPtr facadePtr )
      {
         // The handle is stored even when it is zero, so a refused Initialize still replaces any
         // earlier facade.
         CliCppWrapper.setNativeFacade (facadePtr);
         return facadePtr != IntPtr.Zero;
      }

      public virtual void Shutdown ()
      {
         // Calls made after this pass a zero handle to the native exports.
         CliCppWrapper.setNativeFacade (IntPtr.Zero);
      }

      /// <summary>
      /// U1 keeps the bool to one byte when the method is called through interop.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      public virtual bool GetStoreEPMOlapMemberIDs ()
      {
         return CliCppWrapper.getStoreEPMOlapMemberIDs (CliCppWrapper.getNativeFacade ());
      }

      public virtual void SetStoreEPMOlapMemberIDs ([MarshalAs(UnmanagedType.U1)] bool storeEPMOlapMemberIDs)
      {
         CliCppWrapper.setStoreEPMOlapMemberIDs (CliCppWrapper.getNativeFacade (), storeEPMOlapMemberIDs);
      }

      public virtual void ClearIDMap ()
      {
         CliCppWrapper.clearIDMap (CliCppWrapper.getNativeFacade ());
      }

      /// <summary>
      /// Opens a fill: rows passed to UpdateCache are stored under activeSheetName until
      /// EndPopulatingCache. With clearCache false, earlier entries are kept.
      /// </summary>
      public virtual void BeginPopulatingCache ([MarshalAs(UnmanagedType.U1)] bool clearCache, string activeSheetName )
      {
         CliCppWrapper.beginPopulatingCache (CliCppWrapper.getNativeFacade (), clearCache, activeSheetName);
      }

      public virtual void EndPopulatingCache ()
      {
         CliCppWrapper.endPopulatingCache (CliCppWrapper.getNativeFacade ());
      }

      /// <summary>
      /// Returns how many rows were stored, which is 0 outside a fill or while the cache is
      /// deactivated.
      /// </summary>
      public virtual int UpdateCache (object [,] values)
      {
         return CliCppWrapper.updateCache (CliCppWrapper.getNativeFacade (), values);
      }

      public virtual void ClearCache ()
      {
         CliCppWrapper.clearCache (CliCppWrapper.getNativeFacade ());
      }

      public virtual void ClearEVPROCache ()
      {
         CliCppWrapper.clearEVPROCache (CliCppWrapper.getNativeFacade ());
      }

      /// <summary>
      /// Drops only the EVPRO entries for that connection; other functions on the same connection
      /// stay.
      /// </summary>
      public virtual void ClearEVPROCacheForSpecificConnection ( string connectionString )
      {
         CliCppWrapper.clearEVPROCacheForSpecificConnection (CliCppWrapper.getNativeFacade (), connectionString);
      }

      /// <summary>
      /// Each row of the result is function, sheet and connection for a cached entry whose function
      /// is among funcNames.
      /// </summary>
      public virtual string [,] GetBlockInfos (string [] funcNames)
      {
         return CliCppWrapper.getBlockInfos (CliCppWrapper.getNativeFacade (), funcNames);
      }

      public virtual object [,] GetBlock ( string function, string sheetName, string connName )
      {
         return CliCppWrapper.getBlock (CliCppWrapper.getNativeFacade (), function, sheetName, connName);
      }

      public virtual object [,] GetConnectionsName ()
      {
         return CliCppWrapper.getConnectionsName (CliCppWrapper.getNativeFacade ());
      }

      /// <summary>
      /// All seven references are sent whatever nbRef is; the result counts the non-empty ones
      /// among the first nbRef.
      /// </summary>
      public virtual int EPMSelectRange ( int nbRef, string param1, string param2, string param3, string param4,
            string param5, string param6, string param7 )
      {
         return CliCppWrapper.epmSelectRange (CliCppWrapper.getNativeFacade (), nbRef,
            new [] { param1, param2, param3, param4, param5, param6, param7 });
      }

      /// <summary>
      /// Returns the new function's id, counting from one, or 0 for an empty name.
      /// </summary>
      public virtual int RegisterEPMXllFn ( string fnName, string signature, string @params, string category, string fnDesc,
            string paramDesc1, string paramDesc2, string paramDesc3, string paramDesc4,
            string paramDesc5, string paramDesc6, string paramDesc7, string paramDesc8,
            string paramDesc9, string paramDesc10, string paramDesc11, string paramDesc12,
            string paramDesc13, string paramDesc14, string paramDesc15, string paramDesc16,
            string paramDesc17, string paramDesc18, string paramDesc19, string paramDesc20,
            string paramDesc21, string paramDesc22 )
      {
         // All 22 descriptions are sent, nulls included.
         return CliCppWrapper.registerEPMXllFn (CliCppWrapper.getNativeFacade (), fnName, signature, @params, category, fnDesc,
            new [] { paramDesc1, paramDesc2, paramDesc3, paramDesc4, paramDesc5, paramDesc6, paramDesc7, paramDesc8,
                     paramDesc9, paramDesc10, paramDesc11, paramDesc12, paramDesc13, paramDesc14, paramDesc15,
                     paramDesc16, paramDesc17, paramDesc18, paramDesc19, paramDesc20, paramDesc21, paramDesc22 });
      }
   }
}
