/*
 * Declares the contract through which native code drives this managed layer. Initialize receives a
 * native pointer and Shutdown ends the session. Paired Get and Set methods expose boolean switches
 * for comment handling, data handling, connection gathering, cache deactivation and storing member
 * IDs. The remaining methods fill and clear a cache, read and write blocks as two-dimensional
 * arrays, and register worksheet functions by name, signature and parameter descriptions. Every
 * boolean that crosses the boundary is marshalled as a single byte, so both sides agree on its
 * size.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FPMXlClientCli
{
   /// <summary>
   /// Each bool return value and bool parameter carries MarshalAs(UnmanagedType.U1). Dropping it
   /// from a member would let a wider default boolean representation apply, which a native side
   /// reading a single byte would misread.
   /// </summary>
   public interface IManagedFacade
   {
      /// <summary>
      /// The native pointer arrives as an opaque IntPtr, and the result comes back as a one-byte
      /// boolean.
      /// </summary>
      [return : MarshalAs(UnmanagedType.U1)]
      bool Initialize ( IntPtr facadePtr );

      void Shutdown ();

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetIgnoreComments ();

      void SetIgnoreComments([MarshalAs(UnmanagedType.U1)] bool ignoreComments);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetCommentFunctionCalled ();

      void SetCommentFunctionCalled([MarshalAs(UnmanagedType.U1)] bool commentFunctionCalled);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetCommentSendFunctionCalled ();

      void SetCommentSendFunctionCalled([MarshalAs(UnmanagedType.U1)] bool commentSendFunctionCalled);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetGatherCommentsToSubmit ();

      void SetGatherCommentsToSubmit([MarshalAs(UnmanagedType.U1)] bool gatherCommentsToSubmit);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetStopCachingSaveComments ();

      void SetStopCachingSaveComments([MarshalAs(UnmanagedType.U1)] bool stopCachingSaveComments);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetIgnoreData ();

      void SetIgnoreData([MarshalAs(UnmanagedType.U1)] bool ignoreData);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetDataFunctionCalled ();

      void SetDataFunctionCalled([MarshalAs(UnmanagedType.U1)] bool dataFunctionCalled);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetDataSendFunctionCalled ();

      void SetDataSendFunctionCalled([MarshalAs(UnmanagedType.U1)] bool dataSendFunctionCalled);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetGatherDataToSubmit ();

      void SetGatherDataToSubmit([MarshalAs(UnmanagedType.U1)] bool gatherDataToSubmit);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetGatherConnections ();

      void SetGatherConnections([MarshalAs(UnmanagedType.U1)] bool gatherConnections);

      /// <summary>
      /// Returns a two-dimensional object array rather than a flag, and unlike the switches around
      /// it this member has no Set counterpart.
      /// </summary>
      object[,] GetConnectionsName ();

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetCacheDeactivated ();

      void SetCacheDeactivated([MarshalAs(UnmanagedType.U1)] bool deactivateCache);

      [return: MarshalAs(UnmanagedType.U1)]
      bool GetStoreEPMOlapMemberIDs ();

      void SetStoreEPMOlapMemberIDs([MarshalAs(UnmanagedType.U1)] bool storeEPMOlapMemberIDs);

      void ClearIDMap();

      /// <summary>
      /// clearCache is a one-byte flag chosen by the caller and activeSheetName is a plain string.
      /// EndPopulatingCache takes no arguments, so anything it needs from this call has to be kept
      /// by the implementation in between.
      /// </summary>
      void BeginPopulatingCache ([MarshalAs(UnmanagedType.U1)] bool clearCache, string activeSheetName );

      void EndPopulatingCache();

      void ClearCache ();

      void ClearEVPROCache ();

      /// <summary>
      /// Takes a connection string where ClearEVPROCache takes no argument at all.
      /// </summary>
      void ClearEVPROCacheForSpecificConnection ( string connectionString );

      /// <summary>
      /// Takes an array of function names and answers with a two-dimensional string array, so one
      /// call covers several functions at once.
      /// </summary>
      string [,] GetBlockInfos(string [] funcNames);

      /// <summary>
      /// Identifies a block by three strings, the function, sheet and connection name, and returns
      /// it as a two-dimensional object array, the same element type UpdateCache accepts.
      /// </summary>
      object [,] GetBlock ( string function,  string sheetName, string connName );

      int UpdateCache (object [,] values);

      /// <summary>
      /// nbRef is an int passed alongside seven positional strings. Callers must supply all seven,
      /// because none is optional and the signature has no params form.
      /// </summary>
      int EPMSelectRange(
         int nbRef,
         string param1,
         string param2,
         string param3,
         string param4,
         string param5,
         string param6,
         string param7 );

      int RegisterEPMXllFn(
                                        string fnName,                    // Function name

                                        string signature,                 // Function type

                                        string @params,                   // List of parameters

                                        string category,                  // Functions category

                                        string fnDesc,                    // Function description

                                        string paramDesc1,                // First parameter description
                                        string paramDesc2,                // Second parameter description
                                        string paramDesc3,                // Third parameter description
                                        string paramDesc4,                // Fourth parameter description
                                        string paramDesc5,                // Fifth parameter description
                                        string paramDesc6,                // Sixth parameter description
                                        string paramDesc7,                // Seventh parameter description
                                        string paramDesc8,                // Eighth parameter description
                                        string paramDesc9,                // Ninth parameter description
                                        string paramDesc10,               // Tenth parameter description
                                        string paramDesc11,               // 11th parameter description
                                        string paramDesc12,               // 12th parameter description
                                        string paramDesc13,               // 13th parameter description
                                        string paramDesc14,               // 14th parameter description
                                        string paramDesc15,               // 15th parameter description
                                        string paramDesc16,               // 16th parameter description
                                        string paramDesc17,               // 17th parameter description
                                        string paramDesc18,               // 18th parameter description
                                        string paramDesc19,               // 19th parameter description
                                        string paramDesc20,               // 20th parameter description
                                        string paramDesc21,               // 21st parameter description
                                        string paramDesc22                // 22nd parameter description
                                        );

   }
}
