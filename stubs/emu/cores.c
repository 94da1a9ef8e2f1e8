/* Stand-in for the native arcade cores (the "__Internal" library that the wrappers DllImport).
 * A plain core per game: credits, a session flag, a score, a frame count, the control word per
 * player, pedal and wheel, a 64 KiB memory, the high score table as last set and a queue of sound
 * events. A coin adds a credit (sound 1); start takes a credit and begins a session (sound 2);
 * during a session each frame with any player-1 control bit adds 10 to the score, and the 600th
 * frame ends it. Session flag and score (4 bytes, little-endian) sit in memory at the game's
 * addresses, which match the wrappers' constants. */
#include <stdlib.h>
#include <string.h>

enum { GAME_JOUST, GAME_DEFENDER, GAME_GAUNTLET, GAME_RAMPAGE, GAME_RBTAPPER, GAME_SPYHUNTER, GAME_APB, GAME_ARCHRIVALS, GAME_NARC };

typedef struct { int sessionAddress, scoreAddress, highScoreTableSize; } GameInfo;

static const GameInfo kGames[] = {
    /* JOUST */    { 0xa090, 0xa094, 50 },
    /* DEFENDER */ { 0xA184, 0xA188, 48 },
    /* GAUNTLET */ { 0x4000, 0x4004, 60 },
    /* RAMPAGE */  { 0xE000, 0xE004, 60 },
    /* RBTAPPER */ { 0xE100, 0xE104, 60 },
    /* SPYHUNTER */{ 0xE200, 0xE204, 60 },
    /* APB */      { 0x5000, 0x5004, 60 },
    /* ARCHRIVALS */ { 0x6000, 0x6004, 60 },
    /* NARC */     { 0x7000, 0x7004, 60 },
};

#define MAX_SOUNDS 64
#define SESSION_FRAMES 600

typedef struct {
    int game, credits, session, score, frames, textureId, soundCount, gear;
    unsigned controls[4];
    float pedal, wheel;
    unsigned char mem[0x10000];
    unsigned char highScores[1024];
    int sounds[MAX_SOUNDS];
} Core;

static void core_init(Core *c, int game) { memset(c, 0, sizeof *c); c->game = game; }

static void core_sound(Core *c, int id) { if (c->soundCount < MAX_SOUNDS) c->sounds[c->soundCount++] = id; }

static void core_write_score(Core *c)
{
    int a = kGames[c->game].scoreAddress;
    for (int i = 0; i < 4; i++) c->mem[(a + i) & 0xFFFF] = (unsigned char)(c->score >> (8 * i));
}

static void core_add_coin(Core *c) { c->credits++; core_sound(c, 1); }

static void core_press_start(Core *c)
{
    if (c->credits <= 0) return;
    c->credits--;
    c->session = 1;
    c->score = 0;
    c->frames = 0;
    c->mem[kGames[c->game].sessionAddress & 0xFFFF] = 1;
    core_write_score(c);
    core_sound(c, 2);
}

static void core_run_frame(Core *c)
{
    if (!c->session) return;
    if (c->controls[0]) { c->score += 10; core_write_score(c); }
    if (++c->frames >= SESSION_FRAMES) { c->session = 0; c->mem[kGames[c->game].sessionAddress & 0xFFFF] = 0; }
}

static void core_played_sounds(Core *c, int *data, int size)
{
    int n = c->soundCount < size ? c->soundCount : size;
    memcpy(data, c->sounds, n * sizeof(int));
    if (n < size) data[n] = 0;
    c->soundCount = 0;
}

static void core_get_table(Core *c, unsigned char *t) { memcpy(t, c->highScores, kGames[c->game].highScoreTableSize); }
static void core_set_table(Core *c, const unsigned char *t) { memcpy(c->highScores, t, kGames[c->game].highScoreTableSize); }
static void core_read(Core *c, unsigned char *data, int address, int size)
{
    for (int i = 0; i < size; i++) data[i] = c->mem[(address + i) & 0xFFFF];
}
/* Spy Hunter's shifter: each frame that holds the gear bit shifts. */
#define SPYHUNTER_GEAR 0x10u

static void core_controls(Core *c, int player, unsigned controls)
{
    c->controls[player & 3] = controls;
    if (c->game == GAME_SPYHUNTER && player == 0 && (controls & SPYHUNTER_GEAR)) c->gear = !c->gear;
}

/* ---- One instance per game, no handle: the exports these games share ---- */
#define SINGLE_CORE(Name, GAME) \
static Core core_##Name; \
int Name##_Initialize(int w, int h) { core_init(&core_##Name, GAME); return 1; } \
void Name##_Dispose(void) { core_init(&core_##Name, GAME); } \
void Name##_SkipStartup(void) { } \
void Name##_RunForOneFrame(void) { core_run_frame(&core_##Name); } \
void Name##_UpdateControls(int player, unsigned controls) { core_controls(&core_##Name, player, controls); } \
void Name##_GetHighScoreTable(unsigned char *table) { core_get_table(&core_##Name, table); } \
void Name##_SetHighScoreTable(const unsigned char *table) { core_set_table(&core_##Name, table); } \
void Name##_AddCoin(int player) { core_add_coin(&core_##Name); } \
void Name##_PressStart(int player) { core_press_start(&core_##Name); } \
void Name##_GetPlayedSounds(int *data, int size) { core_played_sounds(&core_##Name, data, size); } \
unsigned Name##_PeekControls(int player) { return core_##Name.controls[player & 3]; } \
float Name##_PeekPedal(void) { return core_##Name.pedal; } \
float Name##_PeekWheel(void) { return core_##Name.wheel; } \
void Name##_PokeMem8(int address, unsigned char value) { core_##Name.mem[address & 0xFFFF] = value; }

#define RENDER(Name) void Name##_Render(int textureID, int w, int h) { core_##Name.textureId = textureID; }
#define ROM(Name, Loader) int Name##_##Loader(const unsigned char *data, int size) { return data != NULL && size > 0; }
#define ROM_UNSIZED(Name, Loader) int Name##_##Loader(const unsigned char *data) { return data != NULL; }
#define READ_MEM8(Name) unsigned char Name##_ReadMem8(int address) { return core_##Name.mem[address & 0xFFFF]; }
#define READ_MEM_BLOCK(Name) void Name##_ReadMemBlock(unsigned char *data, int address, int size) { core_read(&core_##Name, data, address, size); }

/* Joust and Defender */
#define WILLIAMS_CORE(Name, GAME) SINGLE_CORE(Name, GAME) RENDER(Name) READ_MEM8(Name) \
    ROM(Name, InitializeBaseRom) ROM(Name, InitializeBankRom) \
    int Name##_InitializeMem(void) { return 1; } \
    int Name##_InitializeCPU(void) { return 1; }

WILLIAMS_CORE(Joust, GAME_JOUST)
WILLIAMS_CORE(Defender, GAME_DEFENDER)

/* Rampage and Tapper: ROM loaders without sizes, memory read in blocks */
#define TILES_CORE(Name, GAME) SINGLE_CORE(Name, GAME) RENDER(Name) READ_MEM_BLOCK(Name) \
    ROM_UNSIZED(Name, InitTiles) ROM_UNSIZED(Name, InitSprites) ROM_UNSIZED(Name, InitProgram)

TILES_CORE(Rampage, GAME_RAMPAGE)
TILES_CORE(RBTapper, GAME_RBTAPPER)

/* ---- Gauntlet and Gauntlet II: a handle per instance, the SLAP chip's game as set at start ---- */
typedef struct { Core core; int slap; } GauntletUnit;

void *Gauntlet_Initialize(int w, int h) { GauntletUnit *u = malloc(sizeof *u); core_init(&u->core, GAME_GAUNTLET); u->slap = -1; return u; }
void Gauntlet_Dispose(GauntletUnit *u) { free(u); }
void Gauntlet_SkipStartup(GauntletUnit *u) { }
int Gauntlet_InitializeMobRom(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
int Gauntlet_InitializeAnRom(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
int Gauntlet_InitializeFixedCPU(GauntletUnit *u, const unsigned char *data, int size, int slap) { u->slap = slap; return data != NULL && size > 0; }
int Gauntlet_InitializeEEROM(GauntletUnit *u, const unsigned char *data, int size) { return data != NULL && size > 0; }
void Gauntlet_Render(GauntletUnit *u, int textureID, int w, int h) { u->core.textureId = textureID; }
void Gauntlet_RunForOneFrame(GauntletUnit *u) { core_run_frame(&u->core); }
void Gauntlet_UpdateControls(GauntletUnit *u, int player, unsigned controls) { core_controls(&u->core, player, controls); }
void Gauntlet_GetHighScoreTable(GauntletUnit *u, unsigned char *table) { core_get_table(&u->core, table); }
void Gauntlet_SetHighScoreTable(GauntletUnit *u, const unsigned char *table) { core_set_table(&u->core, table); }
void Gauntlet_AddCoin(GauntletUnit *u, int player) { core_add_coin(&u->core); }
void Gauntlet_PressStart(GauntletUnit *u, int player) { core_press_start(&u->core); }
void Gauntlet_GetPlayedSounds(GauntletUnit *u, int *data, int size) { core_played_sounds(&u->core, data, size); }
unsigned char Gauntlet_ReadMem8(GauntletUnit *u, int address) { return u->core.mem[address & 0xFFFF]; }
unsigned char Gauntlet_ReadMemBlock(GauntletUnit *u, unsigned char *data, int address, int size) { core_read(&u->core, data, address, size); return size > 0 ? data[0] : 0; }
unsigned Gauntlet_PeekControls(GauntletUnit *u, int player) { return u->core.controls[player & 3]; }
int Gauntlet_PeekSlap(GauntletUnit *u) { return u->slap; }

/* Spy Hunter: wheel and pedal, the gear, and one lamp a weapon (oil, missiles, van, smoke, guns),
 * lit while its button is held in a session */
SINGLE_CORE(SpyHunter, GAME_SPYHUNTER) RENDER(SpyHunter) READ_MEM_BLOCK(SpyHunter)
ROM_UNSIZED(SpyHunter, InitAlpha) ROM_UNSIZED(SpyHunter, InitTiles) ROM_UNSIZED(SpyHunter, InitSprites) ROM_UNSIZED(SpyHunter, InitProgram)
void SpyHunter_UpdatePedal(int player, int pos) { core_SpyHunter.pedal = (float)pos; }
void SpyHunter_UpdateWheel(int player, float down) { core_SpyHunter.wheel = down; }
int SpyHunter_GetGearShift(void) { return core_SpyHunter.gear; }
void SpyHunter_GetLampState(int *data)
{
    for (int i = 0; i < 5; i++) data[i] = core_SpyHunter.session && (core_SpyHunter.controls[0] & (0x100u << i)) ? 1 : 0;
}

/* APB: layers drawn one a call, wheel as an int, pedal as a float, memory written a byte at a time */
SINGLE_CORE(APB, GAME_APB)
ROM(APB, LoadAlphaRom) ROM(APB, LoadPlayfieldRom) ROM(APB, LoadFixedCPU) ROM(APB, LoadPagedRom) ROM(APB, LoadMobRom)
int APB_InitializeCPU(void) { return 1; }
void APB_Render(int textureID, int layerID, int w, int h) { core_APB.textureId = textureID; }
void APB_UpdatePedal(int player, float pos) { core_APB.pedal = pos; }
void APB_UpdateWheel(int player, int down) { core_APB.wheel = (float)down; }
int APB_ReadMemBlock(unsigned char *data, int address, int size) { core_read(&core_APB, data, address, size); return 1; }
int APB_WriteMem8(unsigned char data, int address) { core_APB.mem[address & 0xFFFF] = data; return 1; }

/* NARC: EEROM, image and program ROMs */
SINGLE_CORE(Narc, GAME_NARC) RENDER(Narc) READ_MEM_BLOCK(Narc)
ROM(Narc, InitializeEerom) ROM(Narc, InitializeImageRom) ROM(Narc, InitializeRom)
int Narc_InitializeCPU(void) { return 1; }

/* Arch Rivals: a handle per instance, background and foreground drawn apart, memory read and written in blocks */
void *ArchRivals_Initialize(int w, int h) { Core *c = malloc(sizeof *c); core_init(c, GAME_ARCHRIVALS); return c; }
void ArchRivals_Dispose(Core *c) { free(c); }
void ArchRivals_SkipStartup(Core *c) { }
int ArchRivals_InitializeRom(Core *c, const unsigned char *data, int size) { return data != NULL && size > 0; }
int ArchRivals_InitializeGfx(Core *c, const unsigned char *data, int size) { return data != NULL && size > 0; }
void ArchRivals_RenderBackground(Core *c, int textureID, int w, int h) { c->textureId = textureID; }
void ArchRivals_RenderForeground(Core *c, int textureID, int w, int h) { c->textureId = textureID; }
void ArchRivals_RunForOneFrame(Core *c) { core_run_frame(c); }
void ArchRivals_UpdateControls(Core *c, int player, unsigned controls) { core_controls(c, player, controls); }
void ArchRivals_AddCoin(Core *c, int player) { core_add_coin(c); }
void ArchRivals_PressStart(Core *c, int player) { core_press_start(c); }
void ArchRivals_GetPlayedSounds(Core *c, int *data, int size) { core_played_sounds(c, data, size); }
void ArchRivals_ReadMemBlock(Core *c, unsigned char *data, int address, int size) { core_read(c, data, address, size); }
void ArchRivals_WriteMemBlock(Core *c, const unsigned char *data, int address, int size)
{
    for (int i = 0; i < size; i++) c->mem[(address + i) & 0xFFFF] = data[i];
}
unsigned ArchRivals_PeekControls(Core *c, int player) { return c->controls[player & 3]; }
