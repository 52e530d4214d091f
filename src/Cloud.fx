// Placeholder: the program's cloud shader, written as the simulator's ShadersHLSL\Cloud.fx on each install.
