// Stand-in for the MersenneTwister random generator (MT19937): the reference algorithm, seeded with the low
// 32 bits of the seed.
public class MersenneTwister {
	const int N = 624, M = 397;
	const uint MATRIX_A = 0x9908b0dfU, UPPER_MASK = 0x80000000U, LOWER_MASK = 0x7fffffffU;
	readonly uint[] mt = new uint[N];
	int mti;

	public MersenneTwister (ulong seed) {
		mt[0] = (uint)seed;
		for (mti = 1; mti < N; mti++) mt[mti] = 1812433253U * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + (uint)mti;
	}

	/// <summary>The next number of the sequence, over the whole uint range.</summary>
	public uint genrand_uint32 () {
		uint y;
		if (mti >= N) {
			int kk;
			for (kk = 0; kk < N - M; kk++) {
				y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
				mt[kk] = mt[kk + M] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
			}
			for (; kk < N - 1; kk++) {
				y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
				mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
			}
			y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
			mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ ((y & 1U) * MATRIX_A);
			mti = 0;
		}
		y = mt[mti++];
		y ^= y >> 11;
		y ^= (y << 7) & 0x9d2c5680U;
		y ^= (y << 15) & 0xefc60000U;
		y ^= y >> 18;
		return y;
	}
}
