/*
 * Stand-in for the card driver iqm233.dll and the SQM-242 / IQM-233 cards behind it.
 * It is not the driver: it is one plain simulated device per process, so that the IQM App and
 * Nortadex.IQM.DllInterface run without hardware. It keeps what the caller sends and computes
 * every reading from it. IQM233_CARDS in the environment (0, 1 or 2; default 1) tells how many
 * IQM-233 cards are installed. Built by iqm233.targets into libiqm233.so, which Mono loads for
 * DllImport("iqm233.dll").
 */
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define SENSORS 24
#define OUTPUTS 18
#define CARDS 7             /* card numbers 1 to 6 */
#define REVISION 3
#define NO_CARD_FOUND 904

static struct {
    int cards, simulate, simType, measuring, engMode;
    double maxFreq, minFreq, initFreq, period, start;
    long delivered;
    double density[SENSORS], zFactor[SENSORS], tooling[SENSORS], thickness[SENSORS];
    int map[SENSORS];
    int pid[OUTPUTS];
    double rate[OUTPUTS], pTerm[OUTPUTS], iTerm[OUTPUTS], dTerm[OUTPUTS];
    double manual[OUTPUTS], volts[OUTPUTS], maxPower[OUTPUTS], slew[OUTPUTS];
    double adc[CARDS][3], cardPeriod[CARDS];
    unsigned int control[CARDS];
    int pulse[CARDS];
} dev;

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static int card(int brd) { return brd >= 1 && brd < CARDS; }

/* Running card type: the simulated one while simulating, else the installed one. */
static int runningType(void) { return dev.simulate ? dev.simType : (dev.cards > 0 ? 2 : 0); }
static int sensorsPerCard(void) { return runningType() == 1 ? 4 : runningType() == 2 ? 3 : 0; }
static int outputsPerCard(void) { return runningType() == 1 ? 2 : runningType() == 2 ? 3 : 0; }
static int activeCards(void) { return dev.cards > 0 ? dev.cards : dev.simulate; }

static double power(int o)
{
    double p = dev.pid[o] ? dev.rate[o] / 100 : dev.manual[o];
    return dev.pid[o] && p > dev.maxPower[o] ? dev.maxPower[o] : p;
}

/* A crystal below the minimum frequency has failed and reads -1. */
static double frequency(int s)
{
    double f = dev.initFreq - 810 * dev.density[s] * dev.thickness[s];
    return f < dev.minFreq ? -1 : f;
}

/* Delivers the oldest due reading into sensors[4][24] and power[18]; returns how many are due. */
static int reading(double *sensors, double *pwr)
{
    int due, s, o;
    if (!dev.measuring)
        return 0;
    due = (int)((now() - dev.start) / dev.period) - (int)dev.delivered;
    if (due <= 0)
        return 0;
    dev.delivered++;
    for (o = 0; o < OUTPUTS; o++)
        pwr[o] = power(o);
    for (s = 0; s < SENSORS; s++) {
        double rate = dev.map[s] >= 0 ? pwr[dev.map[s]] * 100 * dev.tooling[s] : 0;
        dev.thickness[s] += rate * dev.period / 1000;
        sensors[s] = rate;
        sensors[SENSORS + s] = dev.thickness[s];
        sensors[2 * SENSORS + s] = frequency(s);
        sensors[3 * SENSORS + s] = sensors[2 * SENSORS + s] * dev.period;
    }
    return due;
}

int Sif142Startup2(int mode, int *rev)
{
    const char *cards = getenv("IQM233_CARDS");
    int i;
    if (mode < 0) {
        dev.measuring = 0;
        return 0;
    }
    memset(&dev, 0, sizeof dev);
    dev.cards = cards ? atoi(cards) : 1;
    if (dev.cards < 0 || dev.cards >= CARDS)
        dev.cards = 1;
    dev.simType = 2;
    dev.maxFreq = 6100000;
    dev.minFreq = 4000000;
    dev.initFreq = 5050000;
    dev.period = 0.5;
    for (i = 0; i < SENSORS; i++) {
        dev.density[i] = dev.zFactor[i] = dev.tooling[i] = 1;
        dev.map[i] = -1;
    }
    for (i = 0; i < OUTPUTS; i++) {
        dev.pid[i] = 1;
        dev.maxPower[i] = 1;
    }
    for (i = 1; i <= dev.cards; i++)
        rev[i] = REVISION;
    return dev.cards > 0 ? 0 : NO_CARD_FOUND;
}

int Sif142Simulate(int mode)
{
    if (mode == 0 && dev.cards == 0)
        return 1;
    dev.simulate = mode != 0;
    return 0;
}

void SqmSimulate(int type) { dev.simType = type; }

void SqmSystemState(int *installedtype, int *runningtype, int *numcards, int *outputs, int *sensors,
                    int *outputspercard, int *sensorspercard, int *sim, int *numsimcards)
{
    *installedtype = dev.cards > 0 ? 2 : 0;
    *runningtype = runningType();
    *numcards = dev.cards;
    *outputspercard = outputsPerCard();
    *sensorspercard = sensorsPerCard();
    *outputs = outputsPerCard() * activeCards();
    *sensors = sensorsPerCard() * activeCards();
    *sim = dev.simulate;
    *numsimcards = activeCards();
}

int Sif142Init(double xMax, double xMin, double xInit, double per)
{
    if (xMin > xInit || xInit > xMax)
        return 1;
    dev.maxFreq = xMax;
    dev.minFreq = xMin;
    dev.initFreq = xInit;
    dev.period = per;
    if (dev.measuring) {
        dev.start = now();
        dev.delivered = 0;
    }
    return 0;
}

int Sif142StartMeas(void)
{
    dev.measuring = 1;
    dev.start = now();
    dev.delivered = 0;
    return 0;
}

int Sif142Material(int channel, double density, double zFact, double tooling)
{
    int s;
    for (s = 0; s < SENSORS; s++) {
        if (channel & (1 << s)) {
            dev.density[s] = density;
            dev.zFactor[s] = zFact;
            dev.tooling[s] = tooling;
        }
    }
    return 0;
}

int Sif142GetMaterial(double **sensorParams, double **systemParams)
{
    int s;
    for (s = 0; s < SENSORS; s++) {
        (*sensorParams)[s * 3] = dev.density[s];
        (*sensorParams)[s * 3 + 1] = dev.zFactor[s];
        (*sensorParams)[s * 3 + 2] = dev.tooling[s];
    }
    (*systemParams)[0] = dev.maxFreq;
    (*systemParams)[1] = dev.minFreq;
    (*systemParams)[2] = dev.initFreq;
    (*systemParams)[3] = dev.period;
    (*systemParams)[4] = dev.simulate;
    return 0;
}

int Sif142Loop2(double r, double p, double i, double d, int output)
{
    if (output < 0 || output >= OUTPUTS)
        return 1;
    dev.rate[output] = r;
    dev.pTerm[output] = p;
    dev.iTerm[output] = i;
    dev.dTerm[output] = d;
    dev.pid[output] = 1;
    return 0;
}

int Sif142SetPower(int channel, double power)
{
    if (channel < 0 || channel >= OUTPUTS || power < 0 || power > 1)
        return 1;
    dev.manual[channel] = power;
    dev.pid[channel] = 0;
    return 0;
}

int Sif142GetPower(double *pwr)
{
    int o;
    for (o = 0; o < OUTPUTS; o++)
        pwr[o] = power(o);
    return 0;
}

int Sif142FullScale(int mode, double fs, double maxP, double slew)
{
    if (mode < 0 || mode >= OUTPUTS)
        return 1;
    dev.volts[mode] = fs;
    dev.maxPower[mode] = maxP;
    dev.slew[mode] = slew;
    return 0;
}

int Sif142GetReadings(double *sensors, double *pwr)
{
    return reading(sensors, pwr);
}

int IqmGetReadings(double *sensors, double *pwr, double *time)
{
    int due = reading(sensors, pwr);
    time[0] = now() - dev.start;
    return due;
}

int Sif142GetAnReadings(double *analog, double *pwr)
{
    int o;
    analog[0] = dev.adc[1][0];
    analog[1] = dev.adc[1][1];
    analog[2] = dev.adc[1][2];
    analog[3] = 0;
    for (o = 0; o < OUTPUTS; o++)
        pwr[o] = power(o);
    return dev.measuring;
}

/* Index is the physical sensor, value the output index; a negative value leaves it unmapped. */
int Sif142MapSensors(int *sensors)
{
    int s;
    for (s = 0; s < SENSORS; s++)
        if (sensors[s] >= OUTPUTS)
            return 1;
    for (s = 0; s < SENSORS; s++)
        dev.map[s] = sensors[s] < 0 ? -1 : sensors[s];
    return 0;
}

int Sif142MapAnSensors(int *outputs)
{
    int a;
    for (a = 0; a < 4; a++)
        if (outputs[a] >= OUTPUTS)
            return 1;
    return 0;
}

int Sif142Zero2(int chan)
{
    int s;
    if (chan < 0 || chan >= OUTPUTS)
        return 1;
    for (s = 0; s < SENSORS; s++)
        if (dev.map[s] == chan)
            dev.thickness[s] = 0;
    return 0;
}

int Sif142ZeroSensor(int sensor)
{
    if (sensor < 0 || sensor >= SENSORS)
        return 1;
    dev.thickness[sensor] = 0;
    return 0;
}

void SqmBoardInfo(int brd, int *bus, int *slot, int *function)
{
    int installed = brd >= 1 && brd <= dev.cards;
    *bus = installed ? brd : 0;
    *slot = installed ? 8 + brd : 0;
    *function = 0;
}

static void writeADC(int brd, int channel, double adc)
{
    if (card(brd))
        dev.adc[brd][channel] = adc;
}

void SqmWriteADC0(int brd, double adc, double fs) { writeADC(brd, 0, adc); }
void SqmWriteADC1(int brd, double adc, double fs) { writeADC(brd, 1, adc); }
void SqmWriteADC2(int brd, double adc, double fs) { writeADC(brd, 2, adc); }

void SqmWritePeriod(int brd, double period)
{
    if (card(brd))
        dev.cardPeriod[brd] = period;
}

void SqmPulseClear(int brd)
{
    if (card(brd))
        dev.pulse[brd] = 0;
}

void SqmPulseStart(int brd)
{
    if (card(brd))
        dev.pulse[brd] = 1;
}

unsigned int SqmReadControl(int brd) { return card(brd) ? dev.control[brd] : 0; }

void SqmWriteControl(int brd, unsigned int ctrl)
{
    if (card(brd))
        dev.control[brd] = ctrl;
}

unsigned int SqmReadStatus(int brd)
{
    return card(brd) ? (dev.measuring ? 1u : 0u) | (dev.pulse[brd] ? 2u : 0u) : 0;
}

/* Counts of crystal n of card brd. */
static unsigned int xtalCount(int brd, int n)
{
    int s = (brd - 1) * sensorsPerCard() + n;
    double counts;
    if (!card(brd) || n >= sensorsPerCard() || s >= SENSORS)
        return 0;
    counts = frequency(s) * dev.period;
    return counts > 0 ? (unsigned int)counts : 0;
}

unsigned int SqmReadXtal0Count(int brd) { return xtalCount(brd, 0); }
unsigned int SqmReadXtal1Count(int brd) { return xtalCount(brd, 1); }
unsigned int SqmReadXtal2Count(int brd) { return xtalCount(brd, 2); }

int SqmGetEngMode(void) { return dev.engMode; }
void SqmSetEngMode(int mode) { dev.engMode = mode; }
