De server is in onderhoud. Probeer het later opnieuw.
