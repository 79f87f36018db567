// Stand-in for the native data client, which can't be had here: a plain in-memory facade with the
// exports that CliCppWrapper declares, plus createNativeFacade for the host's part. It is not the
// real client; Directory.Build.targets builds it with g++ into libFPMXlClient.so.
#include <algorithm>
#include <map>
#include <set>
#include <string>
#include <tuple>
#include <vector>

typedef std::u16string Str;
enum { Empty, Number, Text, Boolean };
struct Cell { int type; double number; const char16_t* text; };   // as CliCppWrapper.Cell
struct Value { int type; double number; Str text; };
typedef std::vector<std::vector<Value>> Rows;
typedef std::tuple<Str, Str, Str> Key;   // function, sheet, connection

#define SWITCHES(X) X (IgnoreComments) X (CommentFunctionCalled) X (CommentSendFunctionCalled) \
   X (GatherCommentsToSubmit) X (StopCachingSaveComments) X (IgnoreData) X (DataFunctionCalled) \
   X (DataSendFunctionCalled) X (GatherDataToSubmit) X (GatherConnections) X (CacheDeactivated) \
   X (StoreEPMOlapMemberIDs)

struct Facade
{
#define FIELD(Name) bool Name = false;
   SWITCHES (FIELD)
   bool filling = false;
   Str sheet;
   std::map<Key, Rows> cache;
   std::vector<Str> connections, selection;
   std::set<Str> memberIDs;
   std::vector<std::vector<Str>> functions;
   Rows result;               // the last array handed out, kept until the next one
   std::vector<Cell> cells;
};

static Str str (const char16_t* s) { return s ? Str (s) : Str (); }
static Value text (const Str& s) { return Value { Text, 0, s }; }

// Hands rows out as cells in row order, padding short rows with empty cells.
static const Cell* give (Facade* f, const Rows& rows, int* nbRows, int* nbCols)
{
   f->result = rows;
   f->cells.clear ();
   *nbRows = rows.size ();
   *nbCols = 0;
   for (auto& row : rows) *nbCols = std::max (*nbCols, (int)row.size ());
   for (auto& row : f->result) row.resize (*nbCols, Value { Empty, 0, Str () });
   for (auto& row : f->result)
      for (auto& v : row) f->cells.push_back (Cell { v.type, v.number, v.text.c_str () });
   return f->cells.data ();
}

#define ACCESSORS(Name) \
   extern "C" bool get##Name (Facade* f) { return f->Name; } \
   extern "C" void set##Name (Facade* f, bool value) { f->Name = value; }
SWITCHES (ACCESSORS)

extern "C"
{
Facade* createNativeFacade () { return new Facade (); }

void clearIDMap (Facade* f) { f->memberIDs.clear (); }

void beginPopulatingCache (Facade* f, bool clearCache, const char16_t* sheet)
{
   f->filling = true;
   f->sheet = str (sheet);
   if (clearCache)
      std::erase_if (f->cache, [f] (auto& entry) { return std::get<1> (entry.first) == f->sheet; });
}

void endPopulatingCache (Facade* f) { f->filling = false; }

// Each row is a function name, a connection name, then the values stored for them.
int updateCache (Facade* f, int rows, int cols, const Cell* cells)
{
   if (!f->filling || f->CacheDeactivated) return 0;
   for (const Cell* row = cells; row < cells + rows * cols; row += cols)
   {
      Str connection = str (row[1].text);
      std::vector<Value> values;
      for (int c = 2; c < cols; c++) values.push_back (Value { row[c].type, row[c].number, str (row[c].text) });
      f->cache[Key (str (row[0].text), f->sheet, connection)].push_back (values);
      if (f->GatherConnections && std::find (f->connections.begin (), f->connections.end (), connection) == f->connections.end ())
         f->connections.push_back (connection);
      if (f->StoreEPMOlapMemberIDs && cols > 2) f->memberIDs.insert (str (row[2].text));
   }
   return rows;
}

void clearCache (Facade* f) { f->cache.clear (); }

void clearEVPROCache (Facade* f)
{
   std::erase_if (f->cache, [] (auto& entry) { return std::get<0> (entry.first) == u"EVPRO"; });
}

void clearEVPROCacheForSpecificConnection (Facade* f, const char16_t* connection)
{
   std::erase_if (f->cache, [&] (auto& entry)
                  { return std::get<0> (entry.first) == u"EVPRO" && std::get<2> (entry.first) == str (connection); });
}

const Cell* getBlockInfos (Facade* f, const char16_t** funcNames, int count, int* rows, int* cols)
{
   Rows infos;
   for (auto& [key, block] : f->cache)
      if (std::find (funcNames, funcNames + count, std::get<0> (key)) != funcNames + count)
         infos.push_back ({ text (std::get<0> (key)), text (std::get<1> (key)), text (std::get<2> (key)) });
   return give (f, infos, rows, cols);
}

const Cell* getBlock (Facade* f, const char16_t* function, const char16_t* sheet, const char16_t* connection, int* rows, int* cols)
{
   auto block = f->cache.find (Key (str (function), str (sheet), str (connection)));
   return give (f, block == f->cache.end () ? Rows () : block->second, rows, cols);
}

const Cell* getConnectionsName (Facade* f, int* rows, int* cols)
{
   Rows names;
   for (auto& name : f->connections) names.push_back ({ text (name) });
   return give (f, names, rows, cols);
}

// Takes the non-empty ones among the first nbRef of its seven references as the selection.
int epmSelectRange (Facade* f, int nbRef, const char16_t** references)
{
   f->selection.clear ();
   for (int i = 0; i < nbRef && i < 7; i++)
      if (!str (references[i]).empty ()) f->selection.push_back (references[i]);
   return f->selection.size ();
}

// Records the function with its 22 parameter descriptions; ids count from 1, 0 refuses.
int registerEPMXllFn (Facade* f, const char16_t* fnName, const char16_t* signature, const char16_t* params,
                      const char16_t* category, const char16_t* fnDesc, const char16_t** paramDescs)
{
   if (str (fnName).empty ()) return 0;
   std::vector<Str> function { str (fnName), str (signature), str (params), str (category), str (fnDesc) };
   for (int i = 0; i < 22; i++) function.push_back (str (paramDescs[i]));
   f->functions.push_back (function);
   return f->functions.size ();
}
}
