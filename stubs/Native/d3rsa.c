/* Stand-in for the project's native d3rsa library: copies the bytes through unchanged and decrypts nothing. */
#include <string.h>

void _RSACryptoByte(const unsigned char *from, unsigned char *to, int from_size)
{
	memcpy(to, from, (size_t)from_size);
}
