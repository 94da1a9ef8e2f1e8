/* Stand-in for the native arcade cores (the "__Internal" library). */
