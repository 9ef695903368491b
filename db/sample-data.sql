-- Small, made-up, consistent sample data for db/schema.sql. Sections are appended per area.

-- == APIShared: dosing severity levels ==
INSERT INTO galritix_dosing_severity_level (severity_level_code, severity_level_desc, severity_level_message_text, geri_severity_level_code, pedi_severity_level_code) VALUES
    (1, 'Minor', 'The dose is slightly outside the usual range.', NULL, NULL),
    (2, 'Moderate', 'The dose is outside the usual range; review it.', NULL, NULL),
    (3, 'Major', 'The dose is well outside the usual range; change it.', NULL, NULL),
    (4, 'Severe', 'The dose is far outside the safe range; do not give it.', NULL, NULL);

-- == Code tables ==
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (14, 'Drug-drug interaction severity code', 'Y', 'Y'),
    (16, 'Drug Food Screen Result', 'Y', 'N'),
    (17, 'Text Version Code', 'Y', 'N'),
    (20, 'Drug name type code', 'Y', 'N'),
    (21, 'Drug name source code', 'Y', 'N'),
    (22, 'Gender specific drug code', 'Y', 'N'),
    (23, 'Federal legend code', 'Y', 'N'),
    (24, 'Multiple source code', 'Y', 'N'),
    (25, 'Federal DEA class code', 'Y', 'N'),
    (26, 'Generic drug name code', 'Y', 'N'),
    (29, 'Innovator code', 'Y', 'N'),
    (30, 'Generic therapeutic equivalence code', 'Y', 'N'),
    (54, 'NDC format code', 'Y', 'N'),
    (61, 'Generic manufacturer code', 'Y', 'N'),
    (66, 'Package size units code', 'Y', 'N'),
    (74, 'Price Type Code', 'Y', 'N'),
    (84, 'Repackager code', 'Y', 'N'),
    (85, 'Drug-disease severity code', 'Y', 'Y'),
    (86, 'Indication Labeled Code', 'Y', 'N'),
    (88, 'Geriatric Severity Code', 'Y', 'N'),
    (89, 'Lactation Severity Code', 'Y', 'N'),
    (92, 'Pediatric Severity Code', 'Y', 'N'),
    (93, 'Pregnancy Severity Code', 'Y', 'N'),
    (94, 'Side effect frequency code', 'Y', 'N'),
    (95, 'Side effect severity code', 'Y', 'N'),
    (101, 'Consumer availability code', 'Y', 'N'),
    (109, 'Private labeled product code', 'Y', 'N'),
    (115, 'Indication Proxy Predictor Code', 'Y', 'N'),
    (118, 'Drug status code', 'Y', 'N'),
    (119, 'Classification Type Code', 'Y', 'N'),
    (120, 'Tall Man source code', 'Y', 'N'),
    (121, 'Status Code Ingredient', 'Y', 'N'),
    (122, 'Status Code Allergen Group', 'Y', 'N'),
    (123, 'Region Code', 'Y', 'N'),
    (142, 'Piece count source code', 'Y', 'N'),
    (143, 'Dispensable generic assignment code', 'Y', 'N'),
    (153, 'Allergen Group XSensitivity', 'Y', 'N'),
    (156, 'General Disclaimer Section Code', 'Y', 'N'),
    (158, 'Language Type Code', 'Y', 'N'),
    (170, 'Interoperable Type Code', 'Y', 'N'),
    (176, 'Pkg Drug Disp Drug Move Type Code', 'Y', 'N'),
    (177, 'Pkg Drug Disp Drug Move Reason Code', 'Y', 'N'),
    (500, 'Medical Condition IDType', 'Y', 'N'),
    (502, 'Data Code Medical Condition Navigation', 'Y', 'N'),
    (503, 'Medical Condition Synonym Type', 'Y', 'N'),
    (505, 'Monograph Dosing Section Code', 'Y', 'N'),
    (507, 'Monograph', 'Y', 'N'),
    (514, 'Hepatic Level', 'Y', 'N'),
    (515, 'Dose Record Organ Adjustment Indicator', 'Y', 'N'),
    (518, 'High Risk Monograph Type Code', 'Y', 'N'),
    (519, 'High Risk Type Code', 'Y', 'N'),
    (520, 'High Risk Status Code', 'Y', 'N'),
    (521, 'High Risk Actor Code', 'Y', 'N'),
    (522, 'High Risk Medical Cycle Code', 'Y', 'N'),
    (523, 'PDMPList Type Code', 'Y', 'N'),
    (524, 'PDMPSource Code', 'Y', 'N'),
    (525, 'Drug Schedule Code', 'Y', 'N'),
    (526, 'State code', 'Y', 'N'),
    (527, 'State Federal DIFCode', 'Y', 'N'),
    (529, 'High Risk Category Code', 'Y', 'N'),
    (531, 'Controlled Substance Multi Source Code', 'Y', 'N'),
    (533, 'Biosimilar type code', 'Y', 'N'),
    (534, 'Biologics license type code', 'Y', 'N'),
    (535, 'Package unit of measure code', 'Y', 'N'),
    (536, 'Currency code', 'Y', 'N'),
    (1057, 'Dispensable Drug Search Term Type', 'Y', 'N'),
    (1058, 'Morphine equivalence code', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (14, '1', 'Contraindicated'),
    (14, '2', 'Severe'),
    (14, '3', 'Moderate'),
    (14, '9', 'Unknown');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (16, '1', 'Most significant'),
    (16, '2', 'More significant'),
    (16, '3', 'Significant');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (17, 'C', 'Consumertext'),
    (17, 'P', 'Professionaltext');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (20, '1', 'Brand name'),
    (20, '2', 'Generic name'),
    (20, 'S', 'Synonym'),
    (20, '99', 'Branded generic (brand and generic name)');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (21, '1', 'Name from labeler'),
    (21, '2', 'Name assigned');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (22, '0', 'Non-gender specific'),
    (22, '1', 'Male only'),
    (22, '2', 'Male likely'),
    (22, '3', 'Female only'),
    (22, '4', 'Female likely');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (23, '1', 'Over the counter'),
    (23, '2', 'Prescription (Rx) only');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (24, '1', 'Single source'),
    (24, '2', 'Multiple source');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (25, '0', 'Not a controlled substance'),
    (25, '2', 'DEA schedule II');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (26, '1', 'Generic named'),
    (26, '2', 'Brand named');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (29, '0', 'Not the innovator'),
    (29, '1', 'Innovator');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (30, '1', 'Therapeutically equivalent');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (54, '1', '5-4-2 NDC format');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (61, '1', 'Single manufacturer');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (66, '1', 'Each'),
    (66, '2', 'Milliliter');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (74, '05', 'Direct Unit Price'),
    (74, '06', 'Direct Package Price'),
    (74, '07', 'Suggested Wholesale Unit Price'),
    (74, '08', 'Suggested Wholesale Package Price'),
    (74, '09', 'Wholesale Acquisition Cost Unit Price'),
    (74, '10', 'Wholesale Acquisition Cost Package Price'),
    (74, '11', 'Federal Upper Limit Price'),
    (74, '14', 'No Pricing'),
    (74, '15', 'Consolidated Price 1 Wsd Unit Price'),
    (74, '16', 'Consolidated Price 1 Wsd Package Price'),
    (74, '17', 'Consolidated Price 2 Swd Unit Price'),
    (74, '18', 'Consolidated Price 2 Swd Package Price'),
    (74, '20', 'New York Average Acquisition Cost Unit Price'),
    (74, '24', 'Nadac Brand'),
    (74, '25', 'Nadac Generic');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (84, '0', 'Not repackaged'),
    (84, '1', 'Repackaged');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (85, '1', 'Absolute Contraindication'),
    (85, '2', 'Relative Contraindication'),
    (85, '3', 'Warning');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (86, 'L', 'Approved'),
    (86, 'P', 'Proxy'),
    (86, 'U', 'Nonapproved');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (88, '1', 'Contraindication'),
    (88, '2', 'Precaution');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (89, '1', 'Absolutecontraindication'),
    (89, '2', 'Precaution'),
    (89, '3', 'Noknownrisk');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (92, '1', 'Contraindication'),
    (92, '2', 'Severeprecaution'),
    (92, '3', 'Precaution');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (93, '1', 'Fdbcontraindicated'),
    (93, '2', 'Fdbonlywhennecessary'),
    (93, '3', 'Generallynotrecommended'),
    (93, '4', 'Assessriskbenefit'),
    (93, '5', 'Noknownfetalnoeonatalrisk'),
    (93, 'A', 'Safeforuse'),
    (93, 'B', 'Possiblysafe'),
    (93, 'C', 'Onlywhennecessary'),
    (93, 'D', 'Notrecommended'),
    (93, 'X', 'Absolutecontraindication');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (94, '0', 'More Freq'),
    (94, '1', 'Less Freq'),
    (94, '2', 'Rare');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (95, '0', 'Less Severe'),
    (95, '1', 'Severe');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (101, '1', 'Prescription only'),
    (101, '2', 'Over the counter');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (109, '0', 'Not private labeled');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (115, '1', 'Certain'),
    (115, '2', 'Somewhat Certain'),
    (115, '3', 'Uncertain');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (118, '0', 'Active'),
    (118, '1', 'Replaced'),
    (118, '2', 'Retired'),
    (118, '3', 'Inactive'),
    (118, '9', 'Unassociated');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (119, '1', 'Ahfs'),
    (119, '2', 'Galritix'),
    (119, '3', 'Etc'),
    (119, '5', 'Atc');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (120, '1', 'Tall Man letters, made-up source');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (121, '0', 'Live'),
    (121, '1', 'Replaced'),
    (121, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (122, '0', 'Live'),
    (122, '1', 'Replaced'),
    (122, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (123, '1', 'Us'),
    (123, '2', 'Australia'),
    (123, '3', 'Canada'),
    (123, '4', 'Hongkong'),
    (123, '5', 'Unitedkingdom');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (142, '1', 'Piece count from labeler');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (143, '1', 'Assigned by ingredient match');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (153, '0', 'Live'),
    (153, '1', 'Replaced'),
    (153, '2', 'Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (156, 'T', 'MonographPatientEducationSectionCode T'),
    (156, 'Z', 'GeneralDisclaimerSectionCode Z');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (158, '1', 'Usenglish'),
    (158, '2', 'Usspanish'),
    (158, '3', 'Usfrench');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (170, '500', 'InteroperableTypeCode 500'),
    (170, '501', 'InteroperableTypeCode 501'),
    (170, '502', 'InteroperableTypeCode 502'),
    (170, '503', 'InteroperableTypeCode 503'),
    (170, '504', 'InteroperableTypeCode 504'),
    (170, '505', 'InteroperableTypeCode 505'),
    (170, '506', 'InteroperableTypeCode 506'),
    (170, '507', 'InteroperableTypeCode 507'),
    (170, '508', 'InteroperableTypeCode 508'),
    (170, '509', 'InteroperableTypeCode 509'),
    (170, '510', 'InteroperableTypeCode 510'),
    (170, '511', 'InteroperableTypeCode 511'),
    (170, '512', 'InteroperableTypeCode 512'),
    (170, '513', 'InteroperableTypeCode 513'),
    (170, '514', 'InteroperableTypeCode 514'),
    (170, '530', 'InteroperableTypeCode 530'),
    (170, '531', 'InteroperableTypeCode 531'),
    (170, '532', 'InteroperableTypeCode 532'),
    (170, '550', 'InteroperableTypeCode 550'),
    (170, '570', 'InteroperableTypeCode 570'),
    (170, '701', 'externalvocabularytypecode 701'),
    (170, '702', 'externalvocabularytypecode 702'),
    (170, '703', 'externalvocabularytypecode 703'),
    (170, '9000', 'externalvocabularytypecode 9000');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (176, '1', 'Ndc Med Id Move'),
    (176, '2', 'Ndc Gen Med Id Move');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (177, '1', 'Ingredient List Change'),
    (177, '2', 'Route Change'),
    (177, '3', 'Strength Value Change'),
    (177, '4', 'Dosage Form Change'),
    (177, '5', 'Brand Name Change'),
    (177, '6', 'Associated With Gen Med Id'),
    (177, '7', 'Associated With Preservative Free Med Id'),
    (177, '8', 'Previously Preservative Free'),
    (177, '9', 'Total Strength And Volume'),
    (177, '10', 'Normalized Strength Volume'),
    (177, '11', 'New Med Id Dup Desc');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (500, '01', 'Icd9 Diseaseinjury'),
    (500, '02', 'Icd9 Procedures'),
    (500, '03', 'Icd9 Vcodes'),
    (500, '04', 'Icd9 Ecodes'),
    (500, '05', 'Icd10Cm'),
    (500, '06', 'Icd10Pcs'),
    (500, '07', 'Dxid'),
    (500, '08', 'Fdbdx'),
    (500, '10', 'Snomed');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (502, '01', 'Equal'),
    (502, '02', 'Broader'),
    (502, '03', 'Narrower'),
    (502, '04', 'Related');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (503, '01', 'Professional'),
    (503, '02', 'Primary Layman'),
    (503, '03', 'Layman'),
    (503, '04', 'Abbreviation');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (505, '19', 'MonographDosingSectionCode 19');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (507, '0', 'Monograph 0');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (514, '0', 'HepaticLevel 0'),
    (514, '1', 'HepaticLevel 1'),
    (514, '2', 'HepaticLevel 2'),
    (514, '3', 'HepaticLevel 3');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (515, '1', 'DoseRecordOrganAdjustmentIndicator 1'),
    (515, '2', 'DoseRecordOrganAdjustmentIndicator 2'),
    (515, '3', 'DoseRecordOrganAdjustmentIndicator 3');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (518, '1', 'Hr Monograph Type Fulltext'),
    (518, '2', 'Hr Monograph Type Summary');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (519, '1', 'Rems'),
    (519, '2', 'Bxw');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (520, '0', 'Hr Status Active'),
    (520, '1', 'Hr Status Replaced'),
    (520, '2', 'Hr Status Retired');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (521, '500000', 'Hr Actor Prescriber'),
    (521, '501000', 'Hr Actor Patient'),
    (521, '502000', 'Hr Actor Dispenser'),
    (521, '503000', 'Hr Actor Facility'),
    (521, '504000', 'Hr Actor Wholesaler'),
    (521, '505000', 'Hr Actor Nurse'),
    (521, '506000', 'Hr Actor Manufacturer'),
    (521, '507000', 'Hr Actor Pharmacy');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (522, '700000', 'Hr Med Pre Treatment'),
    (522, '701000', 'Hr Med Prescribing'),
    (522, '702000', 'Hr Med Dispensing'),
    (522, '703000', 'Hr Med Transcription'),
    (522, '704000', 'Hr Med Administration'),
    (522, '705000', 'Hr Med Monitoring'),
    (522, '706000', 'Hr Med Patient Counseling'),
    (522, '707000', 'Hr Med Post Treatment');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (523, '1', 'Montype1'),
    (523, '2', 'Montype2');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (524, '1', 'Drgofcncrn'),
    (524, '2', 'Stschddrug');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (525, '1', 'DrugScheduleCode 1'),
    (525, '2', 'DrugScheduleCode 2'),
    (525, '3', 'DrugScheduleCode 3'),
    (525, '4', 'DrugScheduleCode 4'),
    (525, '5', 'DrugScheduleCode 5'),
    (525, '6', 'DrugScheduleCode 6');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (526, 'AK', 'Fcs State Alaska'),
    (526, 'AL', 'Fcs State Alabama'),
    (526, 'AR', 'Fcs State Arkansas'),
    (526, 'AS', 'Fcs State Americansamoa'),
    (526, 'AZ', 'Fcs State Arizona'),
    (526, 'CA', 'Fcs State California'),
    (526, 'CO', 'Fcs State Colorado'),
    (526, 'CT', 'Fcs State Connecticut'),
    (526, 'DC', 'Fcs State Districtofcolumbia'),
    (526, 'DE', 'Fcs State Delaware'),
    (526, 'FL', 'Fcs State Florida'),
    (526, 'GA', 'Fcs State Georgia'),
    (526, 'GU', 'Fcs State Guam'),
    (526, 'HI', 'Fcs State Hawaii'),
    (526, 'IA', 'Fcs State Iowa'),
    (526, 'ID', 'Fcs State Idaho'),
    (526, 'IL', 'Fcs State Illinois'),
    (526, 'IN', 'Fcs State Indiana'),
    (526, 'KS', 'Fcs State Kansas'),
    (526, 'KY', 'Fcs State Kentucky'),
    (526, 'LA', 'Fcs State Louisiana'),
    (526, 'MA', 'Fcs State Massachusetts'),
    (526, 'MD', 'Fcs State Maryland'),
    (526, 'ME', 'Fcs State Maine'),
    (526, 'MI', 'Fcs State Michigan'),
    (526, 'MN', 'Fcs State Minnesota'),
    (526, 'MO', 'Fcs State Missouri'),
    (526, 'MP', 'Fcs State Northernmarianaislands'),
    (526, 'MS', 'Fcs State Mississippi'),
    (526, 'MT', 'Fcs State Montana'),
    (526, 'NC', 'Fcs State Northcarolina'),
    (526, 'ND', 'Fcs State Northdakota'),
    (526, 'NE', 'Fcs State Nebraska'),
    (526, 'NH', 'Fcs State Newhampshire'),
    (526, 'NJ', 'Fcs State Newjersey'),
    (526, 'NM', 'Fcs State Newmexico'),
    (526, 'NV', 'Fcs State Nevada'),
    (526, 'NY', 'Fcs State Newyork'),
    (526, 'OH', 'Fcs State Ohio'),
    (526, 'OK', 'Fcs State Oklahoma'),
    (526, 'OR', 'Fcs State Oregon'),
    (526, 'PA', 'Fcs State Pennsylvania'),
    (526, 'PR', 'Fcs State Puertorico'),
    (526, 'RI', 'Fcs State Rhodeisland'),
    (526, 'SC', 'Fcs State Southcarolina'),
    (526, 'SD', 'Fcs State Southdakota'),
    (526, 'TN', 'Fcs State Tennessee'),
    (526, 'TX', 'Fcs State Texas'),
    (526, 'UT', 'Fcs State Utah'),
    (526, 'VA', 'Fcs State Virginia'),
    (526, 'VI', 'Fcs State Virginislands'),
    (526, 'VT', 'Fcs State Vermont'),
    (526, 'WA', 'Fcs State Washington'),
    (526, 'WI', 'Fcs State Wisconsin'),
    (526, 'WV', 'Fcs State Westvirginia'),
    (526, 'WY', 'Fcs State Wyoming');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (527, '1', 'Sameasfed'),
    (527, '2', 'Morestrngnt'),
    (527, '3', 'Lessstrngnt'),
    (527, '4', 'Notonsched');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (529, '1', 'Hr Cat Adverse'),
    (529, '2', 'Hr Cat Serious'),
    (529, '3', 'Hr Cat Fda');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (531, '1', 'ControlledSubstanceMultiSourceCode 1'),
    (531, '2', 'ControlledSubstanceMultiSourceCode 2');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (533, '1', 'Biosimilar'),
    (533, '2', 'Interchangeable');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (534, '1', 'Bla351A'),
    (534, '2', 'Bla 351K');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (535, '1', 'Uom Aerosol Breath Activated'),
    (535, '2', 'Uom Aerosol Refill Unit'),
    (535, '3', 'Uom Aerosol With Adapter'),
    (535, '4', 'Uom Ampul With Device'),
    (535, '5', 'Uom Ampul'),
    (535, '6', 'Uom Ampul Kit'),
    (535, '7', 'Uom Bag'),
    (535, '8', 'Uom Blister Pack'),
    (535, '9', 'Uom Bottle'),
    (535, '10', 'Uom Box'),
    (535, '11', 'Uom Can'),
    (535, '12', 'Uom Canister'),
    (535, '13', 'Uom Canister Refill Unit'),
    (535, '14', 'Uom Catridge'),
    (535, '15', 'Uom Cup Unit Dose'),
    (535, '16', 'Uom Dispenser'),
    (535, '17', 'Uom Dispensing Pack'),
    (535, '18', 'Uom Dropper Bottle'),
    (535, '19', 'Uom Drum'),
    (535, '20', 'Uom Flexible Container'),
    (535, '21', 'Uom Glass Container'),
    (535, '22', 'Uom Jar'),
    (535, '23', 'Uom Kit'),
    (535, '24', 'Uom Kit Refill'),
    (535, '25', 'Uom Not Applicable'),
    (535, '26', 'Uom Package'),
    (535, '27', 'Uom Packet'),
    (535, '28', 'Uom Applicator Pre Filled'),
    (535, '29', 'Uom Roll'),
    (535, '30', 'Uom Solution Bottle'),
    (535, '31', 'Uom Squeeze Bottle'),
    (535, '32', 'Uom Syringe'),
    (535, '33', 'Uom Tine'),
    (535, '34', 'Uom Tube'),
    (535, '35', 'Uom Tube Stick'),
    (535, '36', 'Uom Tube Jar'),
    (535, '37', 'Uom Tube Kit'),
    (535, '38', 'Uom Vial'),
    (535, '39', 'Uom Vial Kit'),
    (535, '40', 'Uom Each'),
    (535, '41', 'Uom Milliliter'),
    (535, '42', 'Uom Gram');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (536, 'USD', 'Currencycode United States Dollar');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (1057, '0', 'Description'),
    (1057, '1', 'Alternative Names'),
    (1057, '2', 'Abbrv Acronyms'),
    (1057, '3', 'Obsolete Brand Names'),
    (1057, '4', 'Medication Description'),
    (1057, '5', 'Generic Med For Brand Med'),
    (1057, '6', 'Brand Med For Generic Med'),
    (1057, '7', 'Alternate Brand For Brand');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (1058, '1', 'Morphine equivalence available'),
    (1058, '2', 'Morphine equivalence not available');
INSERT INTO galritix_codelongdesc (codetypeid, codevalue, linenumber, linetext) VALUES
    (14, '1', 1, 'Contraindicated drug combination:'),
    (14, '1', 2, 'the drugs should not be given together.'),
    (14, '2', 1, 'Severe interaction:'),
    (14, '2', 2, 'action is required to reduce the risk.'),
    (14, '3', 1, 'Moderate interaction:'),
    (14, '3', 2, 'assess the risk and act as needed.'),
    (85, '1', 1, 'Absolute contraindication:'),
    (85, '1', 2, 'do not use in patients with this condition.');
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (1, 'Dispensing cost per item', 0, 0),
    (2, 'Dispensing cost for accessing', 0, 0),
    (3, 'Dispensing cost for splitting', 0, 0),
    (9000, 'Consumer Availability Code', 0, 101),
    (9002, 'Federal Legend Code', 0, 23),
    (9003, 'Obsolete Date', 0, 0),
    (9004, 'Tall Man Source Code', 0, 120),
    (9007, 'Federal DEA Class Code', 0, 25),
    (9008, 'Generic Drug Name Code', 0, 26),
    (9009, 'Generic Therapeutic Equivalence Code', 0, 30),
    (9010, 'Has Images', 0, 0),
    (9011, 'Innovator Code', 0, 29),
    (9012, 'Multiple Source Code', 0, 24),
    (9013, 'Drug Name Source Code', 0, 21),
    (9014, 'Private Labeled Product Code', 0, 109),
    (9015, 'Repackager Code', 0, 84),
    (9016, 'Packaged Drug Additional Descriptor', 0, 0),
    (9017, 'Packaged Drug Alcohol Free', 0, 0),
    (9018, 'Packaged Drug CMSDrug Category', 0, 0),
    (9019, 'Packaged Drug CMSDrug Type', 0, 0),
    (9020, 'Packaged Drug CMSFDAApproval Date', 0, 0),
    (9021, 'Packaged Drug CMSFDATherapeutic Equivalency', 0, 0),
    (9022, 'Packaged Drug CMSMarket Entry Date', 0, 0),
    (9023, 'Packaged Drug CMSReactivation Date', 0, 0),
    (9024, 'Packaged Drug CMSTermination Date', 0, 0),
    (9025, 'Packaged Drug CMSUnits Per Package', 0, 0),
    (9026, 'Packaged Drug CMSUnit Type', 0, 0),
    (9027, 'Packaged Drug CODStatus Code', 0, 0),
    (9028, 'Packaged Drug CODStatus DEffective Date', 0, 0),
    (9029, 'Packaged Drug NADACSource', 0, 0),
    (9030, 'Packaged Drug WACSource', 0, 0),
    (9031, 'Packaged Drug FDACurrent And Archived NSDEMarketing Category', 0, 0),
    (9032, 'Packaged Drug FDACurrent And Archived NSDEMarketing End Date', 0, 0),
    (9033, 'Packaged Drug FDACurrent And Archived NSDEMarketing Start Date', 0, 0),
    (9034, 'Packaged Drug FDACurrent NSDEMarketing Category', 0, 0),
    (9035, 'Packaged Drug FDACurrent NSDEMarketing End Date', 0, 0),
    (9036, 'Packaged Drug FDACurrent NSDEMarketing Start Date', 0, 0),
    (9037, 'Packaged Drug FDAListing Sequence Number', 0, 0),
    (9038, 'Packaged Drug FDARepackaged Original Core9', 0, 0),
    (9039, 'Packaged Drug GALRITIXMaintained GALRITIXRegistered NDC', 0, 0),
    (9040, 'Packaged Drug Federal DEASchedule', 0, 25),
    (9041, 'Packaged Drug Rx Otc', 0, 23),
    (9042, 'Packaged Drug Generic', 0, 0),
    (9043, 'Packaged Drug Generic Manufacturer', 0, 0),
    (9044, 'Packaged Drug Generic Therapeutic Equivalence', 0, 0),
    (9045, 'Packaged Drug Inactive Ingredient Review', 0, 0),
    (9046, 'Packaged Drug Inner Package', 0, 0),
    (9047, 'Packaged Drug Innovator', 0, 0),
    (9048, 'Packaged Drug Label Name30', 0, 0),
    (9049, 'Packaged Drug Label Name25Generic Name', 0, 0),
    (9050, 'Packaged Drug Latest Price Verification Date', 0, 0),
    (9051, 'Packaged Drug Latex Free', 0, 0),
    (9052, 'Packaged Drug Maintenance Drug', 0, 0),
    (9053, 'Packaged Drug Multi Source', 0, 24),
    (9054, 'Packaged Drug NADACClassification For Rate Setting Description', 0, 0),
    (9055, 'Packaged Drug NDC', 0, 0),
    (9056, 'Packaged Drug NDCFormat', 0, 54),
    (9057, 'Packaged Drug NDCFormatted', 0, 0),
    (9058, 'Packaged Drug NDCFound In Available Approved Sources', 0, 0),
    (9059, 'Packaged Drug Needle Gauge', 0, 0),
    (9060, 'Packaged Drug Needle Length', 0, 0),
    (9061, 'Packaged Drug Obsolete Date', 0, 0),
    (9062, 'Packaged Drug Other Supply Chan Fda Srce', 0, 0),
    (9063, 'Packaged Drug Outer Package', 0, 0),
    (9064, 'Packaged Drug Package Description', 0, 0),
    (9065, 'Packaged Drug Package Quantity', 0, 0),
    (9066, 'Packaged Drug Package Size', 0, 0),
    (9067, 'Packaged Drug Package Size Equivalent', 0, 0),
    (9068, 'Packaged Drug Package Size Units', 0, 66),
    (9069, 'Packaged Drug Patient Package Insert', 0, 0),
    (9070, 'Packaged Drug Preserve Free', 0, 0),
    (9071, 'Packaged Drug Previous NDC', 0, 0),
    (9072, 'Packaged Drug Private Label', 0, 0),
    (9073, 'Packaged Drug Reason Not Priced', 0, 0),
    (9074, 'Packaged Drug Repackaged Original NDC', 0, 0),
    (9075, 'Packaged Drug Repackager', 0, 84),
    (9076, 'Packaged Drug Replacement NDC', 0, 0),
    (9077, 'Packaged Drug Drug Storage', 0, 0),
    (9078, 'Packaged Drug Sugar Free', 0, 0),
    (9079, 'Packaged Drug Syringe Capacity', 0, 0),
    (9080, 'Packaged Drug Third Party Restriction', 0, 0),
    (9081, 'Packaged Drug Top200Rank', 0, 0),
    (9082, 'Packaged Drug Top50Rank', 0, 0),
    (9083, 'Packaged Drug Trade Name', 0, 0),
    (9084, 'Packaged Drug Unit Dose Packaging', 0, 0),
    (9085, 'Packaged Drug Units Of Use Packaging', 0, 0),
    (9086, 'Narcotic', 0, 0),
    (9087, 'Controlled Substance Multiple Source', 0, 0),
    (9100, 'Caution Statement', 0, 0),
    (9101, 'Serial Number', 0, 0);

-- == Framework status ==
INSERT INTO galritix_fwstatus (versionkey, databaseversion, country, frequency, productiondate, versioncomment) VALUES
    ('SAMPLE-1', '4.2.0', 'USA', 'Weekly', '20240105', 'Made-up sample database for development and tests');

-- == Drug concepts ==
-- Routes (rtid): 1 oral, 2 intravenous. Dose forms (dfid): 1 tablet, 2 capsule, 3 solution.
INSERT INTO galritix_drugname (mnid, description, descriptiontm, nametypecode, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, gen_mnid, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (2001, 'Lisinopril', NULL, '2', 'Y', 'N', '0', 'Y', 'Y', '2', NULL, NULL, 2001, 'LISINOPRIL', 'LSNPRL', '1', 1),
    (2002, 'Ibuprofen', NULL, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2002, 'IBUPROFEN', 'IBPRFN', '1', 1),
    (2003, 'Acetaminophen', NULL, '2', 'Y', 'N', '0', 'Y', 'Y', '1', NULL, NULL, 2003, 'ACETAMINOPHEN', 'ASTMNFN', '1', 1),
    (2004, 'Oxycodone-Acetaminophen', 'OxyCODONE-Acetaminophen', '2', 'N', 'N', '0', 'Y', 'N', '2', NULL, '1', 2004, 'OXYCODONE-ACETAMINOPHEN', 'OKSKTNSTMNFN', '1', 1),
    (2005, 'Aspirin', NULL, '99', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2005, 'ASPIRIN', 'ASPRN', '1', 1),
    (2101, 'Zestrilo', NULL, '1', 'Y', 'N', '0', 'Y', 'Y', '2', NULL, NULL, 2001, 'ZESTRILO', 'SSTRL', '1', 1),
    (2102, 'Ibuprex', NULL, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 2002, 'IBUPREX', 'IBPRKS', '1', 1),
    (2103, 'Paracetol', NULL, '1', 'Y', 'N', '0', 'Y', 'Y', '1', NULL, NULL, 2003, 'PARACETOL', 'PRSTL', '1', 1),
    (2104, 'Oxyceta', NULL, '1', 'N', 'N', '0', 'Y', 'N', '2', NULL, NULL, 2004, 'OXYCETA', 'OKSST', '1', 1);
INSERT INTO galritix_routeddrug (rmid, description, descriptiontm, nametypecode, singleingredientind, medicaldeviceind, statuscode, rtid, mnid, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (4001, 'Lisinopril Oral', NULL, '2', 'Y', 'N', '0', 1, 2001, 'Y', 'N', '2', NULL, NULL, 'LISINOPRIL ORAL', 'LSNPRL ORL', '1', 1),
    (4002, 'Ibuprofen Oral', NULL, '2', 'Y', 'N', '0', 1, 2002, 'Y', 'N', '1', NULL, NULL, 'IBUPROFEN ORAL', 'IBPRFN ORL', '1', 1),
    (4003, 'Acetaminophen Oral', NULL, '2', 'Y', 'N', '0', 1, 2003, 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN ORAL', 'ASTMNFN ORL', '1', 1),
    (4004, 'Acetaminophen Intravenous', NULL, '2', 'Y', 'N', '0', 2, 2003, 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN INTRAVENOUS', 'ASTMNFN INTRFNS', '1', 1),
    (4005, 'Aspirin Oral', NULL, '99', 'Y', 'N', '0', 1, 2005, 'Y', 'N', '1', NULL, NULL, 'ASPIRIN ORAL', 'ASPRN ORL', '1', 1),
    (4101, 'Zestrilo Oral', NULL, '1', 'Y', 'N', '0', 1, 2101, 'Y', 'N', '2', NULL, NULL, 'ZESTRILO ORAL', 'SSTRL ORL', '1', 1),
    (4102, 'Ibuprex Oral', NULL, '1', 'Y', 'N', '0', 1, 2102, 'Y', 'N', '1', NULL, NULL, 'IBUPREX ORAL', 'IBPRKS ORL', '1', 1),
    (4103, 'Paracetol Oral', NULL, '1', 'Y', 'N', '0', 1, 2103, 'Y', 'N', '1', NULL, NULL, 'PARACETOL ORAL', 'PRSTL ORL', '1', 1),
    (4104, 'Oxyceta Oral', NULL, '1', 'N', 'N', '0', 1, 2104, 'Y', 'N', '2', NULL, NULL, 'OXYCETA ORAL', 'OKSST ORL', '1', 1);
INSERT INTO galritix_routeddoseformdrug (rdfmid, description, descriptiontm, mnid, rtid, dfid, rmid, nametypecode, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (8001, 'Lisinopril Oral Tablet', NULL, 2001, 1, 1, 4001, '2', 'Y', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'LISINOPRIL ORAL TABLET', 'LSNPRL ORL TBLT', '1', 1),
    (8002, 'Ibuprofen Oral Tablet', NULL, 2002, 1, 1, 4002, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'IBUPROFEN ORAL TABLET', 'IBPRFN ORL TBLT', '1', 1),
    (8003, 'Acetaminophen Oral Tablet', NULL, 2003, 1, 1, 4003, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN ORAL TABLET', 'ASTMNFN ORL TBLT', '1', 1),
    (8004, 'Acetaminophen Intravenous Solution', NULL, 2003, 2, 3, 4004, '2', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'ACETAMINOPHEN INTRAVENOUS SOLUTION', 'ASTMNFN INTRFNS SLXN', '1', 1),
    (8005, 'Aspirin Oral Tablet', NULL, 2005, 1, 1, 4005, '99', 'Y', 'N', '0', 'Y', 'N', '1', '20231231', NULL, 'ASPIRIN ORAL TABLET', 'ASPRN ORL TBLT', '1', 1),
    (8101, 'Zestrilo Oral Tablet', NULL, 2101, 1, 1, 4101, '1', 'Y', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'ZESTRILO ORAL TABLET', 'SSTRL ORL TBLT', '1', 1),
    (8102, 'Ibuprex Oral Capsule', NULL, 2102, 1, 2, 4102, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'IBUPREX ORAL CAPSULE', 'IBPRKS ORL KPSL', '1', 1),
    (8103, 'Paracetol Oral Tablet', NULL, 2103, 1, 1, 4103, '1', 'Y', 'N', '0', 'Y', 'N', '1', NULL, NULL, 'PARACETOL ORAL TABLET', 'PRSTL ORL TBLT', '1', 1),
    (8104, 'Oxyceta Oral Tablet', NULL, 2104, 1, 1, 4104, '1', 'N', 'N', '0', 'Y', 'N', '2', NULL, NULL, 'OXYCETA ORAL TABLET', 'OKSST ORL TBLT', '1', 1);
INSERT INTO galritix_genericdrug (hiclseqno, description, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, consumeravailabilitycode, gen_mnid, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (1001, 'lisinopril', 'Y', 'N', '0', 'Y', '1', 2001, 'LISINOPRIL', 'LSNPRL', '1', 1),
    (1002, 'ibuprofen', 'Y', 'N', '0', 'Y', '2', 2002, 'IBUPROFEN', 'IBPRFN', '1', 1),
    (1003, 'acetaminophen', 'Y', 'N', '0', 'Y', '2', 2003, 'ACETAMINOPHEN', 'ASTMNFN', '1', 1),
    (1004, 'oxycodone-acetaminophen', 'N', 'N', '0', 'Y', '1', 2004, 'OXYCODONE-ACETAMINOPHEN', 'OKSKTNSTMNFN', '1', 1),
    (1005, 'aspirin', 'Y', 'N', '0', 'Y', '2', 2005, 'ASPIRIN', 'ASPRN', '1', 1);
INSERT INTO galritix_routedgeneric (rtgenid, description, singleingredientind, medicaldeviceind, rtid, statuscode, hiclseqno, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (5001, 'lisinopril oral', 'Y', 'N', 1, '0', 1001, 'Y', '1', 'LISINOPRIL ORAL', 'LSNPRL ORL', '1', 1),
    (5002, 'ibuprofen oral', 'Y', 'N', 1, '0', 1002, 'Y', '2', 'IBUPROFEN ORAL', 'IBPRFN ORL', '1', 1),
    (5003, 'acetaminophen oral', 'Y', 'N', 1, '0', 1003, 'Y', '2', 'ACETAMINOPHEN ORAL', 'ASTMNFN ORL', '1', 1),
    (5004, 'acetaminophen intravenous', 'Y', 'N', 2, '0', 1003, 'Y', '1', 'ACETAMINOPHEN INTRAVENOUS', 'ASTMNFN INTRFNS', '1', 1),
    (5005, 'oxycodone-acetaminophen oral', 'N', 'N', 1, '0', 1004, 'Y', '1', 'OXYCODONE-ACETAMINOPHEN ORAL', 'OKSKTNSTMNFN ORL', '1', 1),
    (5006, 'aspirin oral', 'Y', 'N', 1, '0', 1005, 'Y', '2', 'ASPIRIN ORAL', 'ASPRN ORL', '1', 1);
INSERT INTO galritix_routeddoseformgeneric (rtdfgenid, description, rtid, dfid, rtgenid, hiclseqno, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (6001, 'lisinopril oral tablet', 1, 1, 5001, 1001, 'Y', 'N', '0', 'Y', '1', 'LISINOPRIL ORAL TABLET', 'LSNPRL ORL TBLT', '1', 1),
    (6002, 'ibuprofen oral tablet', 1, 1, 5002, 1002, 'Y', 'N', '0', 'Y', '2', 'IBUPROFEN ORAL TABLET', 'IBPRFN ORL TBLT', '1', 1),
    (6003, 'ibuprofen oral capsule', 1, 2, 5002, 1002, 'Y', 'N', '0', 'Y', '2', 'IBUPROFEN ORAL CAPSULE', 'IBPRFN ORL KPSL', '1', 1),
    (6004, 'acetaminophen oral tablet', 1, 1, 5003, 1003, 'Y', 'N', '0', 'Y', '2', 'ACETAMINOPHEN ORAL TABLET', 'ASTMNFN ORL TBLT', '1', 1),
    (6005, 'acetaminophen intravenous solution', 2, 3, 5004, 1003, 'Y', 'N', '0', 'Y', '1', 'ACETAMINOPHEN INTRAVENOUS SOLUTION', 'ASTMNFN INTRFNS SLXN', '1', 1),
    (6006, 'oxycodone-acetaminophen oral tablet', 1, 1, 5005, 1004, 'N', 'N', '0', 'Y', '1', 'OXYCODONE-ACETAMINOPHEN ORAL TABLET', 'OKSKTNSTMNFN ORL TBLT', '1', 1),
    (6007, 'aspirin oral tablet', 1, 1, 5006, 1005, 'Y', 'N', '0', 'Y', '2', 'ASPIRIN ORAL TABLET', 'ASPRN ORL TBLT', '1', 1);
INSERT INTO galritix_dispensablegeneric (gcnseqno, description, rtid, dfid, strengthdesc, strengthabbrev, rtdfgenid, rtgenid, hiclseqno, genspecdrugcode, genericmedid, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (7001, 'lisinopril 10 mg oral tablet', 1, 1, '10 mg', '10MG', 6001, 5001, 1001, '0', 10001, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT', '1', 1),
    (7002, 'lisinopril 20 mg oral tablet', 1, 1, '20 mg', '20MG', 6001, 5001, 1001, '0', 10002, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT', '1', 1),
    (7003, 'ibuprofen 200 mg oral tablet', 1, 1, '200 mg', '200MG', 6002, 5002, 1002, '0', 10003, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT', '1', 1),
    (7004, 'ibuprofen 400 mg oral capsule', 1, 2, '400 mg', '400MG', 6003, 5002, 1002, '0', NULL, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'IBUPROFEN 400 MG ORAL CAPSULE', 'IBPRFN MK ORL KPSL', '1', 1),
    (7005, 'acetaminophen 500 mg oral tablet', 1, 1, '500 mg', '500MG', 6004, 5003, 1003, '0', 10004, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT', '1', 1),
    (7006, 'acetaminophen 1,000 mg/100 mL intravenous solution', 2, 3, '1,000 mg/100 mL', '1000MG/100ML', 6005, 5004, 1003, '0', 10005, 'Y', 'N', 0, NULL, '0', 'Y', '1', 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN', '1', 1),
    (7007, 'oxycodone-acetaminophen 5 mg-325 mg oral tablet', 1, 1, '5 mg-325 mg', '5-325MG', 6006, 5005, 1004, '0', NULL, 'N', 'N', 0, NULL, '0', 'Y', '1', 'OXYCODONE-ACETAMINOPHEN 5 MG-325 MG ORAL TABLET', 'OKSKTNSTMNFN MK MK ORL TBLT', '1', 1),
    (7008, 'aspirin 81 mg oral tablet', 1, 1, '81 mg', '81MG', 6007, 5006, 1005, '0', 10006, 'Y', 'N', 0, NULL, '0', 'Y', '2', 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT', '1', 1);
INSERT INTO galritix_dispensabledrug (medid, description, descriptiontm, mnid, rtid, dfid, strength, strengthuom, rmid, rdfmid, gcnseqno, gcnseqnoassigncode, nametypecode, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, hasequivpackageddrugsind, namesourcecode, reffederaldeaclasscode, reffederallegendcode, refgenericdrugnamecode, refgenerictheraequivcode, hasimagesind, refinnovatorcode, refmultisourcecode, obsoletedate, refprivlabeledprodcode, refrepackagercode, tm_sourcecode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (10001, 'Lisinopril 10 mg Oral Tablet', NULL, 2001, 1, 1, '10', 'mg', 4001, 8001, 7001, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '1', '1', 'Y', '0', '2', NULL, '0', '0', NULL, 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT', '1', 1),
    (10002, 'Lisinopril 20 mg Oral Tablet', NULL, 2001, 1, 1, '20', 'mg', 4001, 8001, 7002, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT', '1', 1),
    (10003, 'Ibuprofen 200 mg Oral Tablet', NULL, 2002, 1, 1, '200', 'mg', 4002, 8002, 7003, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT', '1', 1),
    (10004, 'Acetaminophen 500 mg Oral Tablet', NULL, 2003, 1, 1, '500', 'mg', 4003, 8003, 7005, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT', '1', 1),
    (10005, 'Acetaminophen 1,000 mg/100 mL Intravenous Solution', NULL, 2003, 2, 3, '1,000', 'mg/100 mL', 4004, 8004, 7006, '1', '2', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '1', '1', 'N', '0', '1', NULL, '0', '0', NULL, 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN', '1', 1),
    (10006, 'Aspirin 81 mg Oral Tablet', NULL, 2005, 1, 1, '81', 'mg', 4005, 8005, 7008, '1', '99', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '1', '1', 'N', '0', '2', NULL, '0', '0', NULL, 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT', '1', 1),
    (10101, 'Zestrilo 10 mg Oral Tablet', NULL, 2101, 1, 1, '10', 'mg', 4101, 8101, 7001, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '2', '2', '1', 'Y', '1', '2', NULL, '0', '0', NULL, 'ZESTRILO 10 MG ORAL TABLET', 'SSTRL MK ORL TBLT', '1', 1),
    (10102, 'Ibuprex 400 mg Oral Capsule', NULL, 2102, 1, 2, '400', 'mg', 4102, 8102, 7004, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'N', '1', '0', '1', '2', '1', 'N', '1', '1', NULL, '0', '0', NULL, 'IBUPREX 400 MG ORAL CAPSULE', 'IBPRKS MK ORL KPSL', '1', 2),
    (10103, 'Paracetol 500 mg Oral Tablet', NULL, 2103, 1, 1, '500', 'mg', 4103, 8103, 7005, '1', '1', 'Y', 'N', 0, NULL, '0', 'Y', 'Y', '1', '0', '1', '2', '1', 'N', '1', '2', NULL, '0', '0', NULL, 'PARACETOL 500 MG ORAL TABLET', 'PRSTL MK ORL TBLT', '1', 1),
    (10104, 'Oxyceta 5-325 mg Oral Tablet', 'OxyCODONE-Acetaminophen 5-325 mg Oral Tablet', 2104, 1, 1, '5-325', 'mg', 4104, 8104, 7007, '1', '1', 'N', 'N', 0, NULL, '0', 'Y', 'N', '1', '2', '2', '2', '1', 'N', '1', '1', NULL, '0', '0', '1', 'OXYCETA 5-325 MG ORAL TABLET', 'OKSST MK ORL TBLT', '1', 1);
INSERT INTO galritix_labeler (labelerid, labeler_name) VALUES
    ('00001', 'Alpha Generics Inc'),
    ('00002', 'Beta Brands LLC'),
    ('00003', 'Gamma Pharma Co');
INSERT INTO galritix_packageddrug (pdid, description, brandname, mnid, rtid, dfid, medstrength, medstrengthunit, medid, rdfmid, rmid, genmedid, gcnseqno, rtgenid, adddate, nametypecode, singleingredientind, medicaldeviceind, statuscode, labelerid, federallegendcode, federaldeaclasscode, multisourcecode, innovatorind, formatcode, ndcformatted, packagedescription, packagequantity, packagesize, packagesizeequiv, packagesizeunitscode, labelname, tradename, listedmanufacturername, morphineequivcode, unitdosepackagingind, inactiveingredientreviewind, descsearch, altdescsearch) VALUES
    ('00001000110', 'Lisinopril 10 mg Oral Tablet', 'Lisinopril', 2001, 1, 1, '10', 'mg', 10001, 8001, 4001, 10001, 7001, 5001, '20230115', '2', 'Y', 'N', '0', '00001', '2', '0', '2', '0', '1', '00001-0001-10', 'bottle', 1, 100, 100, '1', 'LISINOPRIL 10 MG ORAL TABLET', 'Lisinopril', 'Alpha Generics Inc', NULL, 'N', 'Y', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('00001000210', 'Lisinopril 20 mg Oral Tablet', 'Lisinopril', 2001, 1, 1, '20', 'mg', 10002, 8001, 4001, 10002, 7002, 5001, '20230115', '2', 'Y', 'N', '0', '00001', '2', '0', '2', '0', '1', '00001-0002-10', 'bottle', 1, 100, 100, '1', 'LISINOPRIL 20 MG ORAL TABLET', 'Lisinopril', 'Alpha Generics Inc', NULL, 'N', 'N', 'LISINOPRIL 20 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('00002000130', 'Zestrilo 10 mg Oral Tablet', 'Zestrilo', 2101, 1, 1, '10', 'mg', 10101, 8101, 4101, 10001, 7001, 5001, '20230115', '1', 'Y', 'N', '0', '00002', '2', '0', '2', '1', '1', '00002-0001-30', 'bottle', 1, 30, 30, '1', 'ZESTRILO 10 MG ORAL TABLET', 'Zestrilo', 'Beta Brands LLC', NULL, 'N', 'Y', 'ZESTRILO 10 MG ORAL TABLET', 'SSTRL MK ORL TBLT'),
    ('00001000350', 'Ibuprofen 200 mg Oral Tablet', 'Ibuprofen', 2002, 1, 1, '200', 'mg', 10003, 8002, 4002, 10003, 7003, 5002, '20230115', '2', 'Y', 'N', '0', '00001', '1', '0', '2', '0', '1', '00001-0003-50', 'bottle', 1, 50, 50, '1', 'IBUPROFEN 200 MG ORAL TABLET', 'Ibuprofen', 'Alpha Generics Inc', NULL, 'N', 'N', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    ('00002000260', 'Ibuprex 400 mg Oral Capsule', 'Ibuprex', 2102, 1, 2, '400', 'mg', 10102, 8102, 4102, NULL, 7004, 5002, '20230115', '1', 'Y', 'N', '0', '00002', '1', '0', '1', '1', '1', '00002-0002-60', 'bottle', 1, 60, 60, '1', 'IBUPREX 400 MG ORAL CAPSULE', 'Ibuprex', 'Beta Brands LLC', NULL, 'N', 'N', 'IBUPREX 400 MG ORAL CAPSULE', 'IBPRKS MK ORL KPSL'),
    ('00003000110', 'Acetaminophen 500 mg Oral Tablet', 'Acetaminophen', 2003, 1, 1, '500', 'mg', 10004, 8003, 4003, 10004, 7005, 5003, '20230115', '2', 'Y', 'N', '0', '00003', '1', '0', '2', '0', '1', '00003-0001-10', 'bottle', 1, 100, 100, '1', 'ACETAMINOPHEN 500 MG ORAL TABL', 'Acetaminophen', 'Gamma Pharma Co', NULL, 'N', 'N', 'ACETAMINOPHEN 500 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT'),
    ('00003000210', 'Acetaminophen 1,000 mg/100 mL Intravenous Solution', 'Acetaminophen', 2003, 2, 3, '1,000', 'mg/100 mL', 10005, 8004, 4004, 10005, 7006, 5004, '20230115', '2', 'Y', 'N', '0', '00003', '1', '0', '1', '0', '1', '00003-0002-10', 'vial', 1, 100, 100, '2', 'ACETAMINOPHEN 1,000 MG/100 ML ', 'Acetaminophen', 'Gamma Pharma Co', NULL, 'N', 'N', 'ACETAMINOPHEN 1,000 MG/100 ML INTRAVENOUS SOLUTION', 'ASTMNFN MK ML INTRFNS SLXN'),
    ('00002000320', 'Paracetol 500 mg Oral Tablet', 'Paracetol', 2103, 1, 1, '500', 'mg', 10103, 8103, 4103, 10004, 7005, 5003, '20230115', '1', 'Y', 'N', '0', '00002', '1', '0', '2', '1', '1', '00002-0003-20', 'blister pack', 1, 24, 24, '1', 'PARACETOL 500 MG ORAL TABLET', 'Paracetol', 'Beta Brands LLC', NULL, 'Y', 'N', 'PARACETOL 500 MG ORAL TABLET', 'PRSTL MK ORL TBLT'),
    ('00002000410', 'Oxyceta 5-325 mg Oral Tablet', 'Oxyceta', 2104, 1, 1, '5-325', 'mg', 10104, 8104, 4104, NULL, 7007, 5005, '20230115', '1', 'N', 'N', '0', '00002', '2', '2', '1', '1', '1', '00002-0004-10', 'bottle', 1, 100, 100, '1', 'OXYCETA 5-325 MG ORAL TABLET', 'Oxyceta', 'Beta Brands LLC', '1', 'N', 'N', 'OXYCETA 5-325 MG ORAL TABLET', 'OKSST MK ORL TBLT'),
    ('00003000390', 'Aspirin 81 mg Oral Tablet', 'Aspirin', 2005, 1, 1, '81', 'mg', 10006, 8005, 4005, 10006, 7008, 5006, '20230115', '99', 'Y', 'N', '0', '00003', '1', '0', '2', '0', '1', '00003-0003-90', 'bottle', 1, 90, 90, '1', 'ASPIRIN 81 MG ORAL TABLET', 'Aspirin', 'Gamma Pharma Co', NULL, 'N', 'N', 'ASPIRIN 81 MG ORAL TABLET', 'ASPRN MK ORL TBLT');
INSERT INTO galritix_ingredient (hicseqno, description, baseingredid, statuscode, potentiallyinactivecode, descsearch, altdescsearch) VALUES
    (3001, 'lisinopril', 3001, '0', NULL, 'LISINOPRIL', 'LSNPRL'),
    (3002, 'ibuprofen', 3002, '0', NULL, 'IBUPROFEN', 'IBPRFN'),
    (3003, 'acetaminophen', 3003, '0', NULL, 'ACETAMINOPHEN', 'ASTMNFN'),
    (3004, 'oxycodone hydrochloride', 3005, '0', NULL, 'OXYCODONE HYDROCHLORIDE', 'OKSKTN HTRXLRT'),
    (3005, 'oxycodone', 3005, '0', NULL, 'OXYCODONE', 'OKSKTN'),
    (3006, 'aspirin', 3006, '0', NULL, 'ASPIRIN', 'ASPRN');
INSERT INTO galritix_genericdrug_ingredient (hiclseqno, hicseqno) VALUES
    (1001, 3001),
    (1002, 3002),
    (1003, 3003),
    (1004, 3003),
    (1004, 3004),
    (1005, 3006);

-- == Extended property values ==
INSERT INTO galritix_drugname_value (mnid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (2101, 9101, 1, 'DN-2101-A', 0),
    (2005, 9101, 1, 'DN-2005-A', 0);
INSERT INTO galritix_routeddrug_value (rmid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (4101, 9101, 1, 'RD-4101-A', 0),
    (4004, 9101, 1, 'RD-4004-A', 0);
INSERT INTO galritix_routeddoseformdrug_value (rdfmid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (8101, 9101, 1, 'RDF-8101-A', 0),
    (8004, 9101, 1, 'RDF-8004-A', 0);
INSERT INTO galritix_dispensable_value (medid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (10001, 9101, 1, 'DD-10001-A', 0),
    (10001, 9100, 1, 'Take with a full glass', 1),
    (10001, 9100, 2, 'of water.', 1),
    (10104, 9086, 1, 'Y', 0),
    (10104, 9100, 1, 'May be habit forming.', 1),
    (10101, 9101, 1, 'DD-10101-A', 0);
INSERT INTO galritix_genericdrug_value (hiclseqno, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (1001, 9101, 1, 'GD-1001-A', 0),
    (1004, 9086, 1, 'Y', 0);
INSERT INTO galritix_routedgeneric_value (rtgenid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (5001, 9101, 1, 'RG-5001-A', 0),
    (5004, 9101, 1, 'RG-5004-A', 0);
INSERT INTO galritix_routeddoseformgeneric_value (rtdfgenid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (6001, 9101, 1, 'RDG-6001-A', 0),
    (6005, 9101, 1, 'RDG-6005-A', 0);
INSERT INTO galritix_dispensablegeneric_value (gcnseqno, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (7001, 9101, 1, 'DG-7001-A', 0),
    (7007, 9100, 1, 'Contains an opioid;', 1),
    (7007, 9100, 2, 'keep out of reach of children.', 1);
INSERT INTO galritix_packageddrug_value (pdid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('00001000110', 9101, 1, 'SN-0001', 0),
    ('00001000110', 9101, 2, 'SN-0002', 0),
    ('00002000410', 9086, 1, 'Y', 0),
    ('00002000130', 9101, 1, 'SN-0100', 0);

-- == Interoperability object identifier types ==
INSERT INTO galritix_hl7objectidtype (objectidtypeid, description, oid) VALUES
    ('1', 'Drug name identifier (MED_NAME_ID)', '2.16.840.1.999999.1.1'),
    ('3', 'Dispensable drug identifier (MEDID)', '2.16.840.1.999999.1.3'),
    ('6', 'Clinical formulation identifier (GCN_SEQNO)', '2.16.840.1.999999.1.6'),
    ('100', 'National Drug Code (NDC)', '2.16.840.1.999999.1.100'),
    ('104', 'Ingredient identifier (HIC_SEQN)', '2.16.840.1.999999.1.104'),
    ('110', 'Allergen group identifier (DAM_ALRGN_GRP)', '2.16.840.1.999999.1.110');

-- == Monographs, disclaimers, counselling messages, label warnings ==
-- Section and version codes of the monograph modules (types 156 and 505 come from the code-table section).
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (75, 'Label Warning Version Code', 'Y', 'N'),
    (157, 'Monograph Reference Category Code', 'Y', 'N'),
    (159, 'Drug-Drug Monograph Section Code (Professional)', 'Y', 'N'),
    (160, 'Drug-Food Monograph Section Code (Professional)', 'Y', 'N'),
    (168, 'Drug-Drug Monograph Section Code (Consumer)', 'Y', 'N'),
    (169, 'Drug-Food Monograph Section Code (Consumer)', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (75, '1', 'Version 1'),
    (75, '2', 'Version 2'),
    (156, 'U', 'Uses'),
    (156, 'S', 'Side Effects'),
    (157, '1', 'Clinical Study'),
    (157, '2', 'Case Report'),
    (159, 'T', 'Title'),
    (159, 'E', 'Clinical Effects'),
    (159, 'M', 'Mechanism'),
    (159, 'R', 'Recommendation'),
    (160, 'T', 'Title'),
    (160, 'E', 'Clinical Effects'),
    (160, 'R', 'Recommendation'),
    (168, 'T', 'Title'),
    (168, 'E', 'What Might Happen'),
    (168, 'R', 'What To Do'),
    (168, 'Z', 'Disclaimer'),
    (169, 'T', 'Title'),
    (169, 'E', 'What Might Happen'),
    (169, 'R', 'What To Do'),
    (169, 'Z', 'Disclaimer'),
    (505, '20', 'Dosing Text');

-- AHFS monographs (XML under db/ahfs), their drugs and classes; 7003 is the general statement of 7002.
INSERT INTO galritix_ahfs_mono (ahfs_mono_id, xml_file, title, searchtitle, phonetictitle, gen_stmt_ind, gen_stmt_id) VALUES
    (7001, 'a007001.xml', 'Lisinopril', 'LISINOPRIL', 'LSNPRL', 0, NULL),
    (7002, 'a007002.xml', 'Ibuprofen', 'IBUPROFEN', 'IBPRFN', 0, 7003),
    (7003, 'a007003.xml', 'Nonsteroidal Anti-inflammatory Agents General Statement', 'NONSTEROIDAL ANTI-INFLAMMATORY AGENTS GENERAL STATEMENT', 'NNSTRTL ANTNFLMTR AJNTS JNRL STTMNT', 1, NULL);
INSERT INTO galritix_ahfs_mono_drug (ahfs_mono_id, drugunivid) VALUES
    (7001, 'GALRITIX.DISPGEN+7001'),
    (7001, 'GALRITIX.DISPGEN+7002'),
    (7002, 'GALRITIX.DISPGEN+7003'),
    (7002, 'GALRITIX.DISPGEN+7004');
INSERT INTO galritix_ahfs_mono_class (ahfs_mono_id, class_id) VALUES
    (7001, '24320400'),
    (7001, '24320000'),
    (7002, '28080400'),
    (7003, '28080400');
INSERT INTO galritix_ahfs_disclaimer (line_seq, line_text) VALUES
    (1, '<disclaimer><para>Sample monograph text, copyright [FDBYEAR]. '),
    (2, 'For professional use only.</para></disclaimer>');

-- Text monographs: drug-drug (DDIM), drug-food (DFIM), patient education (PEM, 0 = no monograph), dosing (DRC).
INSERT INTO galritix_mono_text (module, mono_id, language_id, text_version, line_seq, section_code, format_code, line_text, ref_category) VALUES
    ('DDIM', 7001, 1, 'P', 1, 'T', 0, 'ACE Inhibitors/NSAIDs', NULL),
    ('DDIM', 7001, 1, 'P', 2, 'M', 1, 'NSAIDs may reduce the synthesis of vasodilating prostaglandins.', NULL),
    ('DDIM', 7001, 1, 'P', 3, 'E', 1, 'The antihypertensive effect may be reduced.', '1'),
    ('DDIM', 7001, 1, 'P', 4, 'E', 2, 'Renal function may decline.', '2'),
    ('DDIM', 7001, 1, 'P', 5, 'R', 1, 'Monitor blood pressure.', NULL),
    ('DDIM', 7001, 1, 'C', 1, 'T', 0, 'Blood Pressure Medicines and Pain Relievers', NULL),
    ('DDIM', 7001, 1, 'C', 2, 'E', 1, 'Your blood pressure may not be controlled as well.', NULL),
    ('DDIM', 7001, 1, 'C', 3, 'R', 1, 'Ask your doctor before taking pain relievers.', NULL),
    ('DDIM', 7002, 1, 'P', 1, 'T', 0, 'Aspirin/Ibuprofen', NULL),
    ('DDIM', 7002, 1, 'P', 2, 'E', 1, 'Ibuprofen may blunt the antiplatelet effect of aspirin.', '1'),
    ('DFIM', 7001, 1, 'P', 1, 'T', 0, 'Acetaminophen/Alcohol', NULL),
    ('DFIM', 7001, 1, 'P', 2, 'E', 1, 'Regular alcohol use may increase the risk of liver injury.', NULL),
    ('DFIM', 7001, 1, 'P', 3, 'R', 1, 'Limit alcohol intake.', NULL),
    ('DFIM', 7001, 1, 'C', 1, 'T', 0, 'Acetaminophen and Alcohol', NULL),
    ('DFIM', 7001, 1, 'C', 2, 'R', 1, 'Do not drink alcohol while taking this medicine.', NULL),
    ('DFIM', 7002, 1, 'P', 1, 'T', 0, 'Ibuprofen/Food', NULL),
    ('DFIM', 7002, 1, 'P', 2, 'R', 1, 'Take with food to reduce stomach upset.', NULL),
    ('PEM', 0, 1, 'C', 1, 'T', 0, 'No patient education monograph is available for this drug.', NULL),
    ('PEM', 7001, 1, 'C', 1, 'T', 0, 'LISINOPRIL - ORAL', NULL),
    ('PEM', 7001, 1, 'C', 2, 'U', 1, 'This medicine is used to treat high blood pressure.', NULL),
    ('PEM', 7001, 1, 'C', 3, 'S', 1, 'A dry cough may occur.', NULL),
    ('PEM', 7001, 2, 'C', 1, 'T', 0, 'LISINOPRIL - ORAL (SPANISH)', NULL),
    ('PEM', 7001, 2, 'C', 2, 'U', 1, 'Sample Spanish text on uses.', NULL),
    ('PEM', 7002, 1, 'C', 1, 'T', 0, 'IBUPROFEN - ORAL', NULL),
    ('PEM', 7002, 1, 'C', 2, 'U', 1, 'This medicine relieves pain and fever.', NULL),
    ('DRC', 7001, 1, 'C', 1, '19', 0, 'Lisinopril Renal Dosing', NULL),
    ('DRC', 7001, 1, 'C', 2, '20', 1, 'Reduce the starting dose when creatinine clearance is low.', NULL),
    ('DRC', 7001, 1, 'C', 3, '20', 0, ' Adjust by response.', NULL),
    ('DRC', 7002, 1, 'C', 1, '19', 0, 'Ibuprofen Renal Dosing', NULL),
    ('DRC', 7002, 1, 'C', 2, '20', 1, 'Avoid in severe renal impairment.', NULL);
INSERT INTO galritix_mono_disclaimer (module, language_id, text_version, line_seq, section_code, format_code, line_text) VALUES
    ('General', 1, 'P', 1, 'Z', 0, 'Sample general disclaimer for professionals.'),
    ('General', 1, 'P', 2, 'Z', 1, 'Use clinical judgement.'),
    ('General', 1, 'C', 1, 'Z', 0, 'Sample general disclaimer for consumers.'),
    ('DDIM', 1, 'C', 1, 'Z', 0, 'Sample drug interaction disclaimer.'),
    ('DFIM', 1, 'C', 1, 'Z', 0, 'Sample food interaction disclaimer.'),
    ('PEM', 1, 'C', 1, 'Z', 0, 'Sample patient education disclaimer.'),
    ('PEM', 2, 'C', 1, 'Z', 0, 'Sample Spanish disclaimer.');

-- Patient counselling messages and label warnings, linked to dispensable generics
-- (7001 lisinopril 10 mg, 7003 ibuprofen 200 mg); a dispensable drug uses its generic's links.
INSERT INTO galritix_cmm (cmm_id, language_id, prof_msg1, prof_msg2, pat_msg1, pat_msg2) VALUES
    (7001, 1, 'Counsel on dizziness at the start of therapy.', NULL, 'This medicine may make you dizzy at first.', 'Stand up slowly.'),
    (7001, 2, 'Sample Spanish professional message.', NULL, 'Sample Spanish patient message.', NULL),
    (7002, 1, 'Counsel on dry cough.', NULL, 'Tell your doctor if a dry cough develops.', NULL),
    (7003, 1, 'Counsel to take with food.', NULL, 'Take this medicine with food or milk.', NULL);
INSERT INTO galritix_cmm_drug_link (drugunivid, language_id, cmm_id, priority) VALUES
    ('GALRITIX.DISPGEN+7001', 1, 7001, 1),
    ('GALRITIX.DISPGEN+7001', 1, 7002, 2),
    ('GALRITIX.DISPGEN+7001', 2, 7001, 1),
    ('GALRITIX.DISPGEN+7003', 1, 7003, 1);
INSERT INTO galritix_lblw (lblw_id, language_id, line_seq, warning_text) VALUES
    ('7001', 1, 1, 'Take with food.'),
    ('7001', 2, 1, 'Sample Spanish label warning.'),
    ('7002', 1, 1, 'May cause drowsiness. '),
    ('7002', 1, 2, 'Alcohol may intensify this effect.'),
    ('7003', 1, 1, 'Do not take with potassium supplements.');
INSERT INTO galritix_lblw_drug_link (drugunivid, lblw_id, priority) VALUES
    ('GALRITIX.DISPGEN+7003', '7001', 1),
    ('GALRITIX.DISPGEN+7003', '7002', 2),
    ('GALRITIX.DISPGEN+7001', '7003', 1);
INSERT INTO galritix_lblw_vendor (lblw_id, version_code, vendor_code) VALUES
    ('7001', '1', 'A07'),
    ('7001', '2', 'B12'),
    ('7002', '1', 'C03');

-- == APIShared: clinical code tables ==
INSERT INTO galritix_master_unit (unit_id, description, unit_type_code, dose_unit_type_code, conversion_factor, component1_unit_id, component2_unit_id, component3_unit_id, patient_parameter_code, parameter_incorporated_unit_id) VALUES
    (1, 'mg', 1, 1, 1, NULL, NULL, NULL, 0, NULL),
    (2, 'g', 1, 1, 1000, NULL, NULL, NULL, 0, NULL),
    (3, 'mcg', 1, 1, 0.001, NULL, NULL, NULL, 0, NULL),
    (4, 'kg', 1, 0, 1000000, NULL, NULL, NULL, 0, NULL),
    (5, 'lb', 1, 0, 453592.37, NULL, NULL, NULL, 0, NULL),
    (6, 'mL', 2, 1, 1, NULL, NULL, NULL, 0, NULL),
    (7, 'L', 2, 1, 1000, NULL, NULL, NULL, 0, NULL),
    (8, 'each', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (9, 'IU', 6, 1, 1, NULL, NULL, NULL, 0, NULL),
    (10, 'tablet', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (11, 'capsule', 3, 2, 1, NULL, NULL, NULL, 0, NULL),
    (20, 'minute', 4, 0, 1, NULL, NULL, NULL, 0, NULL),
    (21, 'hour', 4, 0, 60, NULL, NULL, NULL, 0, NULL),
    (22, 'day', 4, 0, 1440, NULL, NULL, NULL, 0, NULL),
    (23, 'week', 4, 0, 10080, NULL, NULL, NULL, 0, NULL),
    (24, 'month', 4, 0, 43200, NULL, NULL, NULL, 0, NULL),
    (25, 'year', 4, 0, 525600, NULL, NULL, NULL, 0, NULL),
    (30, 'm2', 5, 0, 1, NULL, NULL, NULL, 0, NULL),
    (31, '1.73 m2', 5, 0, 1.73, NULL, NULL, NULL, 0, NULL),
    (40, 'mg/kg', 9, 1, NULL, 1, 4, NULL, 1, 1),
    (41, 'mg/kg/day', 9, 1, NULL, 1, 4, 22, 1, 42),
    (42, 'mg/day', 9, 1, NULL, 1, 22, NULL, 0, NULL),
    (43, 'mg/m2', 9, 1, NULL, 1, 30, NULL, 2, 1),
    (44, 'mg/m2/day', 9, 1, NULL, 1, 30, 22, 2, 42),
    (45, 'mg/hour', 9, 1, NULL, 1, 21, NULL, 0, NULL),
    (46, 'mg/minute', 9, 1, NULL, 1, 20, NULL, 0, NULL),
    (47, 'mcg/kg/minute', 9, 1, NULL, 3, 4, 20, 1, 48),
    (48, 'mcg/minute', 9, 1, NULL, 3, 20, NULL, 0, NULL),
    (49, 'mcg/day', 9, 1, NULL, 3, 22, NULL, 0, NULL),
    (50, 'g/day', 9, 1, NULL, 2, 22, NULL, 0, NULL),
    (51, 'mL/hour', 9, 1, NULL, 6, 21, NULL, 0, NULL),
    (52, 'mL/day', 9, 1, NULL, 6, 22, NULL, 0, NULL),
    (53, 'tablet/day', 9, 2, NULL, 10, 22, NULL, 0, NULL),
    (54, 'capsule/day', 9, 2, NULL, 11, 22, NULL, 0, NULL),
    (55, 'each/day', 9, 2, NULL, 8, 22, NULL, 0, NULL),
    (56, 'IU/day', 9, 1, NULL, 9, 22, NULL, 0, NULL),
    (57, 'mg/mL', 9, 0, NULL, 1, 6, NULL, 0, NULL),
    (161, 'administrations', 3, 0, 1, NULL, NULL, NULL, 0, NULL),
    (195, 'mL/minute', 9, 1, NULL, 6, 20, NULL, 0, NULL),
    (832, 'mL/minute/1.73 m2', 9, 0, NULL, 6, 20, 31, 2, 195);
INSERT INTO galritix_master_route (route_id, description, continuous_ind) VALUES
    (1, 'oral', 'N'),
    (2, 'intravenous', 'N'),
    (3, 'intravenous infusion', 'Y'),
    (4, 'intramuscular', 'N'),
    (5, 'subcutaneous', 'N'),
    (6, 'topical', 'N');
INSERT INTO galritix_master_dosage_form (dosage_form_id, description) VALUES
    (1, 'tablet'),
    (2, 'capsule'),
    (3, 'solution'),
    (4, 'suspension'),
    (5, 'injection'),
    (6, 'cream');
INSERT INTO galritix_master_dose_type (dose_type_id, description) VALUES
    (1, 'maintenance'),
    (2, 'loading'),
    (3, 'single');
INSERT INTO galritix_master_frequency (frequency_id, description, sig_code, doses_per_day, frequency_amount, frequency_amount_upper, interval_amount, interval_amount_upper, interval_unit_id, alternate_frequency_id) VALUES
    (1, 'once', 'ONCE', 1, 1, 1, NULL, NULL, NULL, NULL),
    (2, 'once daily', 'QD', 1, 1, 1, 1, 1, 22, NULL),
    (3, 'twice daily', 'BID', 2, 2, 2, 1, 1, 22, 8),
    (4, 'three times daily', 'TID', 3, 3, 3, 1, 1, 22, 7),
    (5, 'four times daily', 'QID', 4, 4, 4, 1, 1, 22, 6),
    (6, 'every 6 hours', 'Q6H', 4, 1, 1, 6, 6, 21, 5),
    (7, 'every 8 hours', 'Q8H', 3, 1, 1, 8, 8, 21, 4),
    (8, 'every 12 hours', 'Q12H', 2, 1, 1, 12, 12, 21, 3),
    (9, 'every 4 to 6 hours', 'Q4-6H', 6, 1, 1, 4, 6, 21, NULL),
    (10, 'once weekly', 'QW', 0.142857142857, 1, 1, 1, 1, 23, NULL),
    (97, 'as directed', 'UD', 0, 0, 0, NULL, NULL, NULL, NULL),
    (191, 'as needed', 'PRN', 0, 0, 0, NULL, NULL, NULL, NULL);
INSERT INTO galritix_master_gender (gender_id, description) VALUES
    (1, 'female'),
    (2, 'male'),
    (3, 'not gender specific');
INSERT INTO galritix_master_strength_type (strength_type_id, description) VALUES
    (0, 'not specified'),
    (1, 'base'),
    (2, 'elemental');
INSERT INTO galritix_master_strength_status (strength_status_id, description) VALUES
    (0, 'not specified'),
    (1, 'active'),
    (2, 'inactive');

-- == Drug concept search ==
INSERT INTO galritix_dispensable_searchterm (medid, searchtermtypecd, textdisplay, textsearch, alttextsearch, medicalsupplyind) VALUES
    (10004, 2, 'APAP 500 mg Tablet', 'APAP 500 MG TABLET', 'APP MK TBLT', 0),
    (10103, 2, 'APAP 500 mg Caplet', 'APAP 500 MG CAPLET', 'APP MK KPLT', 0),
    (10005, 1, 'APAP IV Infusion Set', 'APAP IV INFUSION SET', 'APP IF INFXN ST', 1),
    (10006, 1, 'Baby Aspirin 81 mg', 'BABY ASPIRIN 81 MG', 'BB ASPRN MK', 0);
-- == Classifications and allergens ==
-- AHFS (type 1): 24 cardiovascular > 24:32 RAAS inhibitors > 24:32.04 ACE inhibitors; 28 CNS > 28:08 analgesics >
-- 28:08.04 NSAIDs, 28:08.08 opiate agonists, 28:08.92 miscellaneous. ETC (type 3): 2500 > 2553, 2554. No ATC rows.
INSERT INTO galritix_class (classunivid, descdisplay, altcode, classtypecode, descsearch, ultimatechildcode, directdruglinkind, parentclassunivid, formularylevelcode, presentationseq, ultimateparentclassunivid, hierarchylevel, sortnumber, retiredind, retireddate, altdescsearch) VALUES
    ('GALRITIX.CLASS+1-24000000', 'Cardiovascular Drugs', '24:00', '1', 'CARDIOVASCULAR DRUGS', 0, 'N', NULL, NULL, 1, 'GALRITIX.CLASS+1-24000000', 1, 24000000, 'N', NULL, 'KRTFSKLR TRKS'),
    ('GALRITIX.CLASS+1-24320000', 'Renin-Angiotensin-Aldosterone System Inhibitors', '24:32', '1', 'RENIN-ANGIOTENSIN-ALDOSTERONE SYSTEM INHIBITORS', 0, 'N', 'GALRITIX.CLASS+1-24000000', NULL, 1, 'GALRITIX.CLASS+1-24000000', 2, 24320000, 'N', NULL, 'RNNNJTNSNLTSTRN SSTM INHBTRS'),
    ('GALRITIX.CLASS+1-24320400', 'Angiotensin-Converting Enzyme Inhibitors', '24:32.04', '1', 'ANGIOTENSIN-CONVERTING ENZYME INHIBITORS', 1, 'Y', 'GALRITIX.CLASS+1-24320000', NULL, 1, 'GALRITIX.CLASS+1-24000000', 3, 24320400, 'N', NULL, 'ANJTNSNKNFRTNK ENSM INHBTRS'),
    ('GALRITIX.CLASS+1-28000000', 'Central Nervous System Agents', '28:00', '1', 'CENTRAL NERVOUS SYSTEM AGENTS', 0, 'N', NULL, NULL, 2, 'GALRITIX.CLASS+1-28000000', 1, 28000000, 'N', NULL, 'SNTRL NRFS SSTM AJNTS'),
    ('GALRITIX.CLASS+1-28080000', 'Analgesics and Antipyretics', '28:08', '1', 'ANALGESICS AND ANTIPYRETICS', 0, 'N', 'GALRITIX.CLASS+1-28000000', NULL, 1, 'GALRITIX.CLASS+1-28000000', 2, 28080000, 'N', NULL, 'ANLJSKS ANT ANTPRTKS'),
    ('GALRITIX.CLASS+1-28080400', 'Nonsteroidal Anti-inflammatory Agents', '28:08.04', '1', 'NONSTEROIDAL ANTI-INFLAMMATORY AGENTS', 1, 'Y', 'GALRITIX.CLASS+1-28080000', NULL, 1, 'GALRITIX.CLASS+1-28000000', 3, 28080400, 'N', NULL, 'NNSTRTL ANTNFLMTR AJNTS'),
    ('GALRITIX.CLASS+1-28080800', 'Opiate Agonists', '28:08.08', '1', 'OPIATE AGONISTS', 1, 'Y', 'GALRITIX.CLASS+1-28080000', NULL, 2, 'GALRITIX.CLASS+1-28000000', 3, 28080800, 'N', NULL, 'OPT AKNSTS'),
    ('GALRITIX.CLASS+1-28089200', 'Analgesics and Antipyretics, Miscellaneous', '28:08.92', '1', 'ANALGESICS AND ANTIPYRETICS, MISCELLANEOUS', 1, 'Y', 'GALRITIX.CLASS+1-28080000', NULL, 3, 'GALRITIX.CLASS+1-28000000', 3, 28089200, 'N', NULL, 'ANLJSKS ANT ANTPRTKS MSLNS'),
    ('GALRITIX.CLASS+3-2500', 'Analgesics', NULL, '3', 'ANALGESICS', 0, 'N', NULL, NULL, 1, 'GALRITIX.CLASS+3-2500', 1, 2500, 'N', NULL, 'ANLJSKS'),
    ('GALRITIX.CLASS+3-2553', 'Analgesic, Non-Opioid', NULL, '3', 'ANALGESIC, NON-OPIOID', 1, 'Y', 'GALRITIX.CLASS+3-2500', NULL, 1, 'GALRITIX.CLASS+3-2500', 2, 2553, 'N', NULL, 'ANLJSK NNPT'),
    ('GALRITIX.CLASS+3-2554', 'Analgesic, Opioid Combinations', NULL, '3', 'ANALGESIC, OPIOID COMBINATIONS', 1, 'Y', 'GALRITIX.CLASS+3-2500', NULL, 2, 'GALRITIX.CLASS+3-2500', 2, 2554, 'Y', '20240101', 'ANLJSK OPT KMBNXNS');
-- Drug links at every concept level; lisinopril 20 mg (10002, 7002) is common use but not default use.
INSERT INTO galritix_class_drug_link (classunivid, drugunivid, commonuseind, defaultuseind, relativeorder) VALUES
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DRUGNAME+2001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DRUGNAME+2101', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTDRUG+4001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTDRUG+4101', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTDFDRUG+8001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTDFDRUG+8101', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DISPDRUG+10001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DISPDRUG+10002', 'Y', 'N', 2),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DISPDRUG+10101', 'N', 'Y', 3),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.GENDRUG+1001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTGEN+5001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.RTDFGEN+6001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DISPGEN+7001', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-24320400', 'GALRITIX.DISPGEN+7002', 'Y', 'N', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DRUGNAME+2002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DRUGNAME+2102', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DRUGNAME+2005', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDRUG+4002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDRUG+4102', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDRUG+4005', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFDRUG+8002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFDRUG+8102', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFDRUG+8005', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPDRUG+10003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPDRUG+10102', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPDRUG+10006', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.GENDRUG+1002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.GENDRUG+1005', 'Y', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTGEN+5002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTGEN+5006', 'Y', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFGEN+6002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFGEN+6003', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.RTDFGEN+6007', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPGEN+7003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPGEN+7004', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080400', 'GALRITIX.DISPGEN+7008', 'Y', 'Y', 3),
    ('GALRITIX.CLASS+1-28080800', 'GALRITIX.DRUGNAME+2004', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080800', 'GALRITIX.DRUGNAME+2104', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28080800', 'GALRITIX.DISPDRUG+10104', 'N', 'Y', 1),
    ('GALRITIX.CLASS+1-28080800', 'GALRITIX.GENDRUG+1004', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28080800', 'GALRITIX.DISPGEN+7007', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DRUGNAME+2003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DRUGNAME+2103', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DISPDRUG+10004', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DISPDRUG+10005', 'N', 'Y', 2),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DISPDRUG+10103', 'N', 'Y', 3),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.GENDRUG+1003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DISPGEN+7005', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+1-28089200', 'GALRITIX.DISPGEN+7006', 'N', 'Y', 2),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DRUGNAME+2002', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DRUGNAME+2003', 'Y', 'Y', 2),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DISPDRUG+10003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DISPDRUG+10004', 'Y', 'Y', 2),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DISPGEN+7003', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+3-2553', 'GALRITIX.DISPGEN+7005', 'Y', 'Y', 2),
    ('GALRITIX.CLASS+3-2554', 'GALRITIX.DISPDRUG+10104', 'Y', 'Y', 1),
    ('GALRITIX.CLASS+3-2554', 'GALRITIX.DISPGEN+7007', 'Y', 'Y', 1);
INSERT INTO galritix_class_ingredient (classunivid, hicseqno) VALUES
    ('GALRITIX.CLASS+1-24320400', 3001),
    ('GALRITIX.CLASS+1-28080400', 3002),
    ('GALRITIX.CLASS+1-28080400', 3006),
    ('GALRITIX.CLASS+1-28080800', 3005),
    ('GALRITIX.CLASS+1-28089200', 3003);
-- Allergen groups (4 replaced by 2, 5 retired, 21 the antiplatelet agents), their ingredients, cross-sensitivities.
INSERT INTO galritix_allergen_group (allergengroupid, descdisplay, statuscode, potentiallyinactivecode, descsearch, altdescsearch) VALUES
    (1, 'ACE Inhibitors', '0', NULL, 'ACE INHIBITORS', 'AS INHBTRS'),
    (2, 'NSAIDs', '0', NULL, 'NSAIDS', 'NSTS'),
    (3, 'Opioid Analgesics', '0', NULL, 'OPIOID ANALGESICS', 'OPT ANLJSKS'),
    (4, 'Salicylates', '1', NULL, 'SALICYLATES', 'SLSLTS'),
    (5, 'Sulfonamides', '2', NULL, 'SULFONAMIDES', 'SLFNMTS'),
    (21, 'Antiplatelet Agents', '0', NULL, 'ANTIPLATELET AGENTS', 'ANTPLTLT AJNTS');
INSERT INTO galritix_allergen_group_ingredient (allergengroupid, hicseqno) VALUES
    (1, 3001),
    (2, 3002),
    (2, 3006),
    (3, 3004),
    (3, 3005),
    (4, 3006),
    (21, 3006);
INSERT INTO galritix_allergen_xsens (axsid, descdisplay, statuscode, potentiallyinactivecode) VALUES
    (1, 'NSAIDs and Salicylates', '0', NULL),
    (2, 'Opioid Analgesics (phenanthrenes)', '1', NULL);
-- Allergen pick-list: names and cross-reference names of allergen groups, ingredients and drug names.
INSERT INTO galritix_allergen_picklist (conceptunivid, descdisplay, descsearch, altdescsearch) VALUES
    ('GALRITIX.ALGNGRP+1', 'ACE Inhibitors', 'ACE INHIBITORS', 'AS INHBTRS'),
    ('GALRITIX.ALGNGRP+2', 'NSAIDs', 'NSAIDS', 'NSTS'),
    ('GALRITIX.ALGNGRP+2', 'Nonsteroidal Anti-Inflammatory Drugs', 'NONSTEROIDAL ANTI-INFLAMMATORY DRUGS', 'NNSTRTL ANTNFLMTR TRKS'),
    ('GALRITIX.ALGNGRP+3', 'Opioid Analgesics', 'OPIOID ANALGESICS', 'OPT ANLJSKS'),
    ('GALRITIX.ALGNGRP+3', 'Opioid Pain Relievers', 'OPIOID PAIN RELIEVERS', 'OPT PN RLFRS'),
    ('GALRITIX.ALGNGRP+3', 'Narcotic Analgesics', 'NARCOTIC ANALGESICS', 'NRKTK ANLJSKS'),
    ('GALRITIX.ALGNGRP+4', 'Salicylates', 'SALICYLATES', 'SLSLTS'),
    ('GALRITIX.INGREDIENT+3002', 'Ibuprofen', 'IBUPROFEN', 'IBPRFN'),
    ('GALRITIX.INGREDIENT+3003', 'Acetaminophen', 'ACETAMINOPHEN', 'ASTMNFN'),
    ('GALRITIX.INGREDIENT+3003', 'Paracetamol', 'PARACETAMOL', 'PRSTML'),
    ('GALRITIX.DRUGNAME+2102', 'Ibuprex', 'IBUPREX', 'IBPRKS'),
    ('GALRITIX.DRUGNAME+2104', 'Oxyceta', 'OXYCETA', 'OKSST');
INSERT INTO galritix_custom_allergen_picklist (conceptunivid, descdisplay, descsearch, altdescsearch) VALUES
    ('GALRITIX.ALGNGRP+2', 'Anti-inflammatory pain relievers', 'ANTI-INFLAMMATORY PAIN RELIEVERS', 'ANTNFLMTR PN RLFRS'),
    ('GALRITIX.INGREDIENT+3003', 'Fever reducers', 'FEVER REDUCERS', 'FFR RTSRS'),
    ('GALRITIX.ALGNGRP+3', 'Morphine-like medicines', 'MORPHINE-LIKE MEDICINES', 'MRFNLK MTSNS');
-- == Clinical quality measures ==
INSERT INTO galritix_cqm VALUES
    (122, 'Medication, Active: Antihypertensive', '2.16.840.1.999.1', 'RXNORM', '2024-01', '900101', 'Controlling High Blood Pressure', '0018', '12.1.000', 'Numerator', 'Medication', 'Antihypertensive Medications', '20240101', 'Lisinopril 10 MG Oral Tablet'),
    (122, 'Medication, Active: Antihypertensive', '2.16.840.1.999.1', 'RXNORM', '2024-01', '900102', 'Controlling High Blood Pressure', '0018', '12.1.000', 'Numerator', 'Medication', 'Antihypertensive Medications', '20240101', 'Lisinopril 20 MG Oral Tablet'),
    (135, 'Medication, Order: Analgesic', '2.16.840.1.999.2', 'RXNORM', '2024-01', '900201', 'Pain Assessment', '0420', '9.0.000', 'Denominator', 'Medication', 'Analgesic Medications', '20240101', 'Ibuprofen 200 MG Oral Tablet'),
    (135, 'Medication, Order: Analgesic', '122', 'RXNORM', '2024-01', '900202', 'Pain Assessment', '0420', '9.0.000', 'Denominator', 'Medication', 'Analgesic Value Set 122', '20240101', 'Acetaminophen 500 MG Oral Tablet');

-- == Hierarchy, ingredients and strengths, ingredient search ==
-- A retired brand name (replaced by Zestrilo), a retired ingredient name (replaced by acetaminophen)
-- and three inactive ingredients.
INSERT INTO galritix_drugname (mnid, description, descriptiontm, nametypecode, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, hasequivpackageddrugsind, reffederallegendcode, obsoletedate, tm_sourcecode, gen_mnid, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (13001, 'Prinolix', NULL, '1', 'Y', 'N', '1', 'N', 'N', '2', '20220630', NULL, 2001, 'PRINOLIX', 'PRNLKS', '1', 1);
INSERT INTO galritix_ingredient (hicseqno, description, baseingredid, statuscode, potentiallyinactivecode, descsearch, altdescsearch) VALUES
    (13001, 'lactose monohydrate', 13001, '0', NULL, 'LACTOSE MONOHYDRATE', 'LKTS MNTRT'),
    (13002, 'magnesium stearate', 13002, '0', NULL, 'MAGNESIUM STEARATE', 'MKNSM STRT'),
    (13003, 'FD&C Yellow No. 6', 13003, '0', NULL, 'FD&C YELLOW NO. 6', 'FTK YL N'),
    (13010, 'paracetamol', 13010, '1', NULL, 'PARACETAMOL', 'PRSTML');
INSERT INTO galritix_replacement (univid, replacementunivid) VALUES
    ('GALRITIX.DRUGNAME+13001', 'GALRITIX.DRUGNAME+2101'),
    ('GALRITIX.INGREDIENT+13010', 'GALRITIX.INGREDIENT+3003');
-- Units: 1 mg, 57 mg/mL. Strength types: 0 not specified, 1 base. Oxycodone HCl 5 mg = 4.4815 mg base.
INSERT INTO galritix_ingredient_strength (gcnseqno, hicseqno, strengthstatusid, strength, strengthuomid, strengthtypeid, basestrength, basestrengthuomid, basestrengthtypeid) VALUES
    (7001, 3001, 1, 10, 1, 0, 0, 0, 0),
    (7002, 3001, 1, 20, 1, 0, 0, 0, 0),
    (7003, 3002, 1, 200, 1, 0, 0, 0, 0),
    (7004, 3002, 1, 400, 1, 0, 0, 0, 0),
    (7005, 3003, 1, 500, 1, 0, 0, 0, 0),
    (7006, 3003, 1, 10, 57, 0, 0, 0, 0),
    (7007, 3003, 1, 325, 1, 0, 0, 0, 0),
    (7007, 3004, 1, 5, 1, 0, 4.4815, 1, 1),
    (7008, 3006, 1, 81, 1, 0, 0, 0, 0);
-- Lisinopril 10 mg: both products researched (00001000110 with lactose and magnesium stearate,
-- 00002000130 with lactose and yellow no. 6); the Lisinopril name has one of its two products
-- researched; ibuprofen 200 mg has none researched.
INSERT INTO galritix_inactive_ingred_lookup (drugunivid, totalproductscount, researchedproductscount) VALUES
    ('GALRITIX.DISPGEN+7001', 2, 2),
    ('GALRITIX.DISPDRUG+10001', 1, 1),
    ('GALRITIX.DISPDRUG+10101', 1, 1),
    ('GALRITIX.PACKDRUG+00001000110', 1, 1),
    ('GALRITIX.PACKDRUG+00002000130', 1, 1),
    ('GALRITIX.DRUGNAME+2001', 2, 1),
    ('GALRITIX.DISPDRUG+10003', 1, 0);
INSERT INTO galritix_inactive_ingred (drugunivid, hicseqno, notpresentcount, presentcount) VALUES
    ('GALRITIX.DISPGEN+7001', 13001, 0, 2),
    ('GALRITIX.DISPGEN+7001', 13002, 1, 1),
    ('GALRITIX.DISPGEN+7001', 13003, 1, 1),
    ('GALRITIX.DISPDRUG+10001', 13001, 0, 1),
    ('GALRITIX.DISPDRUG+10001', 13002, 0, 1),
    ('GALRITIX.DISPDRUG+10101', 13001, 0, 1),
    ('GALRITIX.DISPDRUG+10101', 13003, 0, 1),
    ('GALRITIX.PACKDRUG+00001000110', 13001, 0, 1),
    ('GALRITIX.PACKDRUG+00001000110', 13002, 0, 1),
    ('GALRITIX.PACKDRUG+00002000130', 13001, 0, 1),
    ('GALRITIX.PACKDRUG+00002000130', 13003, 0, 1),
    ('GALRITIX.DRUGNAME+2001', 13001, 0, 1),
    ('GALRITIX.DRUGNAME+2001', 13002, 0, 1);

-- == Prices, supply data, controlled substances, high-risk drugs ==
-- Extended property 8801: the FDA application (BLA) number of a packaged drug.
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (8801, 'FDA Application Number', 0, 0);
-- Packaged-drug prices (price type codes of type 74: 09 WAC unit, 10 WAC package).
INSERT INTO galritix_packageddrug_price (pdid, price_type_cd, effective_date, price, current_price_ind) VALUES
    ('00002000410', '09', '20230101', 0.80, 'N'),
    ('00002000410', '09', '20240101', 0.95, 'Y'),
    ('00002000410', '10', '20240101', 95.00, 'Y'),
    ('00003000110', '09', '20240301', 0.05, 'Y');
-- Product prices: products 8001 (Oxyceta) and 8002 (acetaminophen 500 mg); UOM 9 bottle.
INSERT INTO galritix_product_price_type (price_type_id, short_description, long_description, price_type_definition) VALUES
    (1, 'WAC', 'Wholesale Acquisition Cost', 'List price to wholesalers.'),
    (2, 'FUL', 'Federal Upper Limit', 'Upper reimbursement limit for multiple-source drugs.');
INSERT INTO galritix_product (galritix_product_id, drugunivid) VALUES
    (8001, 'GALRITIX.PACKDRUG+00002000410'),
    (8002, 'GALRITIX.PACKDRUG+00003000110');
INSERT INTO galritix_product_price (galritix_product_id, price_type_id, price_effective_date, price, price_quantity, price_uom_id, currency_code) VALUES
    (8001, 1, '20230101', 80.00, 100, 9, 'USD'),
    (8001, 1, '20240101', 95.00, 100, 9, 'USD'),
    (8001, 1, '20991231', 99.00, 100, 9, 'USD'),
    (8001, 2, '20240601', 60.00, 100, 9, 'USD'),
    (8002, 1, '20240301', 5.00, 100, 9, 'USD');
INSERT INTO galritix_price_attribute (attribute_code, description, attribute_type_description, type_length, type_precision) VALUES
    ('AGPIDA', 'AGP Indirect Attribute', 'Chr', 1, 0),
    ('PKGBASIS', 'Package Size Basis', 'Num', 8, 2);
INSERT INTO galritix_product_price_attribute (galritix_product_id, price_type_id, price_effective_date, attribute_code, property_value) VALUES
    (8001, 1, '20240101', 'AGPIDA', 'Y'),
    (8001, 1, '20240101', 'PKGBASIS', '100.00');
-- Labelers of dispensable drugs (repackager codes of type 84).
INSERT INTO galritix_dispensable_labeler (medid, labelerid, repackager_cd, pkg_prod_name_link_ind) VALUES
    (10104, '00002', '0', 'Y'),
    (10104, '00003', '1', 'N'),
    (10004, '00003', '0', 'Y');
-- Clinical quantities of packaged drugs.
INSERT INTO galritix_clinical_quantity (pdid, medid, medidsn, clnqtysubunitqty, clnqtysubuomdesc, clnqtypkgdesc, clnqtydesc, erxqty, erxscriptuomdesc, erxscriptpotunitcd) VALUES
    ('00001000110', 10001, 1, 1, 'tablet', 'bottle of 100', '1 tablet', 1, 'Tablet', 'C48542'),
    ('00002000130', 10101, 1, 1, 'tablet', 'bottle of 30', '1 tablet', 1, 'Tablet', 'C48542'),
    ('00003000110', 10004, 1, 1, 'tablet', 'bottle of 100', '1 tablet', 1, 'Tablet', 'C48542'),
    ('00003000210', 10005, 1, 100, 'mL', 'vial of 100 mL', '1 vial (100 mL)', 100, 'Milliliter', 'C28254');
-- Paracetol 500 mg (00002000320) moved from dispensable drug 10004 to 10103 (move codes 176/177).
INSERT INTO galritix_pkgdrug_move_history (pdid, move_type_cd, production_date, prev_medid, prev_name_source_cd, prev_old_status_cd, prev_new_status_cd, prev_med_desc, curr_medid, curr_name_source_cd, curr_old_status_cd, curr_new_status_cd, curr_med_desc) VALUES
    ('00002000320', '1', '20230615', 10004, '2', '0', '0', 'Acetaminophen 500 mg Oral Tablet', 10103, '1', '0', '0', 'Paracetol 500 mg Oral Tablet'),
    ('00002000320', '2', '20240110', 10004, '2', '0', '0', 'Acetaminophen 500 mg Oral Tablet', 10103, '1', '0', '0', 'Paracetol 500 mg Oral Tablet');
INSERT INTO galritix_pkgdrug_move_reason (pdid, move_type_cd, production_date, move_reason_cd) VALUES
    ('00002000320', '1', '20230615', '5'),
    ('00002000320', '1', '20230615', '6'),
    ('00002000320', '2', '20240110', '1');
-- Biosimilar link: Paracetol 500 mg (reference, BLA800001) and acetaminophen 500 mg (BLA800002).
INSERT INTO galritix_packageddrug_value (pdid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('00002000320', 8801, 1, 'BLA800001', 0),
    ('00003000110', 8801, 1, 'BLA800002', 0);
INSERT INTO galritix_fda_app_relationship (appl_id_reference, appl_type_reference, appl_id_biosimilar, appl_type_biosimilar, appl_relationship_type_id, start_date, end_date) VALUES
    ('BLA800001', '1', 'BLA800002', '2', '2', '20220101', NULL);
-- Controlled substances. Oxyceta (10104, 00002000410) is a narcotic schedule 2 drug (9086 'Y'
-- from the foundation; federal multi-source 9087 here); acetaminophen IV (10005) is made up as a
-- non-narcotic schedule 5, then 4 drug, and schedule 3 in New York; the external RxNorm drug
-- 501-V2002 is made up as schedule 5, schedule 4 and monitored in Kentucky.
INSERT INTO galritix_dispensable_value (medid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (10104, 9087, 1, '1', 0),
    (10005, 9086, 1, 'N', 0);
INSERT INTO galritix_fcs_federalschedule (drugunivid, federalschedule_cd, startdate, enddate) VALUES
    ('GALRITIX.DISPDRUG+10104', '2', '20200101', NULL),
    ('GALRITIX.PACKDRUG+00002000410', '2', '20200101', NULL),
    ('GALRITIX.DISPDRUG+10005', '5', '20180101', '20211231'),
    ('GALRITIX.DISPDRUG+10005', '4', '20220101', NULL),
    ('GALRITIX.EXTVOCABFDB+501-V2002', '5', '20210101', NULL);
INSERT INTO galritix_fcs_stateschedule (drugunivid, state_cd, stateschedule_cd, statefederaldiff_cd, startdate, enddate) VALUES
    ('GALRITIX.DISPDRUG+10104', 'CA', '2', '1', '20200101', NULL),
    ('GALRITIX.DISPDRUG+10104', 'TX', '2', '1', '20200101', NULL),
    ('GALRITIX.PACKDRUG+00002000410', 'CA', '2', '1', '20200101', NULL),
    ('GALRITIX.DISPDRUG+10005', 'NY', '3', '2', '20220101', NULL),
    ('GALRITIX.EXTVOCABFDB+501-V2002', 'KY', '4', '2', '20210101', NULL);
INSERT INTO galritix_fcs_statemulticode (drugunivid, state_cd, multitype_cd) VALUES
    ('GALRITIX.DISPDRUG+10104', 'CA', '1');
INSERT INTO galritix_fcs_pdmpmonitor (drugunivid, state_cd, pdmplisttype_cd, pdmpsource_cd, startdate, enddate) VALUES
    ('GALRITIX.DISPDRUG+10104', 'CA', '1', '2', '20200101', NULL),
    ('GALRITIX.DISPDRUG+10104', 'NY', '2', '1', '20210101', '20221231'),
    ('GALRITIX.DISPDRUG+10005', 'NY', '1', '2', '20220101', NULL),
    ('GALRITIX.EXTVOCABFDB+501-V2002', 'KY', '1', '1', '20210101', NULL);
-- Script DEA codes: subset 1 has a code per schedule 2-5 and an unspecified code; subset 2 has
-- schedule 2 and an obsolete unspecified code.
INSERT INTO galritix_scriptdea (scriptdea_id, scriptdea_desc, scriptdea_cd, obsolete_date, dea_subset_id, schedule_cd) VALUES
    (8001, 'Schedule II', 'C48672', NULL, 1, '2'),
    (8002, 'Schedule III', 'C48675', NULL, 1, '3'),
    (8003, 'Schedule IV', 'C48676', NULL, 1, '4'),
    (8004, 'Schedule V', 'C48677', NULL, 1, '5'),
    (8005, 'Unspecified', 'C38046', NULL, 1, NULL),
    (8011, 'CII', 'CII', NULL, 2, '2'),
    (8012, 'Not given', 'NG', '20201231', 2, NULL);
-- High risk: REMS 8001 (2015-2019) replaced by 8002, and boxed warning 8003.
INSERT INTO galritix_highrisk (risk_id, risk_type_cd, risk_status_cd, risk_group_desc, url_text, start_date, end_date, version_date, replaced_by_risk_id) VALUES
    (8001, '1', '1', 'Opioid Analgesic REMS', 'https://example.org/rems/opioid-2015', '20150101', '20191231', '20150101', 8002),
    (8002, '1', '0', 'Opioid Analgesic REMS', 'https://example.org/rems/opioid', '20200101', NULL, '20200101', NULL),
    (8003, '2', '0', 'Boxed Warning: Addiction, Abuse and Misuse', NULL, '20180101', NULL, '20180101', NULL);
INSERT INTO galritix_highrisk_drug (drugunivid, risk_id) VALUES
    ('GALRITIX.DISPDRUG+10104', 8002),
    ('GALRITIX.DISPDRUG+10104', 8003),
    ('GALRITIX.PACKDRUG+00002000410', 8002);
INSERT INTO galritix_highrisk_action (action_id, action_desc, parent_action_id) VALUES
    (8001, 'Complete the prescriber training', NULL),
    (8002, 'Review the prescriber training material', 8001),
    (8003, 'Counsel the patient on safe storage and disposal', NULL);
INSERT INTO galritix_highrisk_mitigation (risk_id, sequence_num, action_id, actor_cd, med_cycle_cd, additional_text) VALUES
    (8002, 1, 8002, 500000, '701000', 'Before the first prescription.'),
    (8002, 2, 8003, 502000, '702000', NULL);
INSERT INTO galritix_highrisk_monograph (monograph_id, risk_id, monograph_type_cd) VALUES
    (8001, 8002, 1),
    (8002, 8002, 2);
INSERT INTO galritix_highrisk_monograph_text (monograph_id, line_num, line_text) VALUES
    (8001, 1, 'Opioid analgesics carry a risk of addiction.'),
    (8001, 2, 'Prescribers complete the training before prescribing.'),
    (8002, 1, 'Training and patient counselling are required.');
INSERT INTO galritix_highrisk_infobyte (infobyte_id, infobyte_desc, risk_id, sequence_num, category_cd, start_date, end_date, version_date) VALUES
    (8001, 'Risk of addiction, abuse and misuse', 8003, 1, 2, '20180101', NULL, '20180101'),
    (8002, 'Life-threatening respiratory depression', 8003, 2, 1, '20180101', NULL, '20180101');
INSERT INTO galritix_highrisk_infobyte_action (risk_id, infobyte_id, sequence_num, action_id, med_cycle_cd, actor_cd) VALUES
    (8003, 8001, 1, 8003, '706000', 501000);
-- == Allergen group replacement (table of the hierarchy section) ==
INSERT INTO galritix_replacement (univid, replacementunivid) VALUES
    ('GALRITIX.ALGNGRP+4', 'GALRITIX.ALGNGRP+2');

-- == Clinical modules and interaction screens ==
-- Clinical code types used by the clinical-module records and their screen messages.
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (15, 'Drug-drug clinical effect code', 'Y', 'N'),
    (90, 'Lactation excretion effect code', 'Y', 'N'),
    (91, 'Lactation effect code', 'Y', 'N'),
    (134, 'DDI documentation: manufacturer', 'Y', 'N'),
    (135, 'DDI documentation: human trial', 'Y', 'N'),
    (136, 'DDI documentation: case report', 'Y', 'N'),
    (137, 'DDI documentation: meeting abstract', 'Y', 'N'),
    (138, 'DDI documentation: animal study', 'Y', 'N'),
    (139, 'DDI documentation: review article', 'Y', 'N'),
    (144, 'Geriatric system: renal', 'Y', 'N'),
    (145, 'Geriatric system: hepatic', 'Y', 'N'),
    (146, 'Geriatric system: cardiovascular', 'Y', 'N'),
    (147, 'Geriatric system: pulmonary', 'Y', 'N'),
    (148, 'Geriatric system: neurologic', 'Y', 'N'),
    (149, 'Geriatric system: endocrine', 'Y', 'N'),
    (150, 'Geriatric Beers list', 'Y', 'N'),
    (151, 'Geriatric HEDIS list', 'Y', 'N'),
    (152, 'Geriatric STOPP list', 'Y', 'N'),
    (181, 'Pregnancy monograph section code', 'Y', 'N'),
    (182, 'Pregnancy reference type code', 'Y', 'N'),
    (1088, 'Geriatric severity screen message', 'Y', 'N'),
    (1089, 'Lactation severity screen message', 'Y', 'N'),
    (1092, 'Pediatric severity screen message', 'Y', 'N'),
    (1093, 'Pregnancy severity screen message', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (15, '1', 'Decreased effect of the object drug'),
    (15, '2', 'Increased toxicity of the object drug'),
    (90, '1', 'Excreted in breast milk'),
    (90, '2', 'Excretion in breast milk unknown'),
    (91, '1', 'Effect on the infant unknown'),
    (91, '2', 'May cause sedation in the infant'),
    (134, 'Y', 'Documented'), (134, 'N', 'Not documented'),
    (135, 'Y', 'Documented'), (135, 'N', 'Not documented'),
    (136, 'Y', 'Documented'), (136, 'N', 'Not documented'),
    (137, 'Y', 'Documented'), (137, 'N', 'Not documented'),
    (138, 'Y', 'Documented'), (138, 'N', 'Not documented'),
    (139, 'Y', 'Documented'), (139, 'N', 'Not documented'),
    (144, 'Y', 'Affects the renal system'), (144, 'N', 'Does not affect the renal system'),
    (145, 'Y', 'Affects the hepatic system'), (145, 'N', 'Does not affect the hepatic system'),
    (146, 'Y', 'Affects the cardiovascular system'), (146, 'N', 'Does not affect the cardiovascular system'),
    (147, 'Y', 'Affects the pulmonary system'), (147, 'N', 'Does not affect the pulmonary system'),
    (148, 'Y', 'Affects the neurologic system'), (148, 'N', 'Does not affect the neurologic system'),
    (149, 'Y', 'Affects the endocrine system'), (149, 'N', 'Does not affect the endocrine system'),
    (150, 'Y', 'On the Beers list'), (150, 'N', 'Not on the Beers list'),
    (151, 'Y', 'On the HEDIS list'), (151, 'N', 'Not on the HEDIS list'),
    (152, 'Y', 'On the STOPP list'), (152, 'N', 'Not on the STOPP list'),
    (181, '1', 'Risk summary'),
    (181, '2', 'Clinical considerations'),
    (182, '1', 'Journal article'),
    (182, '2', 'Product labeling'),
    (1088, '1', 'contraindicated'),
    (1088, '2', 'use with caution'),
    (1089, '1', 'contraindicated while breastfeeding'),
    (1089, '2', 'use with caution while breastfeeding'),
    (1089, '3', 'no known risk while breastfeeding'),
    (1092, '1', 'contraindicated'),
    (1092, '2', 'use with great caution'),
    (1092, '3', 'use with caution'),
    (1093, '1', 'contraindicated in pregnancy'),
    (1093, '2', 'use only when clearly needed'),
    (1093, '3', 'known or theoretical risk to the fetus'),
    (1093, '4', 'assess risk and benefit'),
    (1093, '5', 'no known fetal or neonatal risk'),
    (1093, 'A', 'no known risk'),
    (1093, 'B', 'risk unknown'),
    (1093, 'C', 'assess risk and benefit'),
    (1093, 'D', 'known or theoretical risk to the fetus'),
    (1093, 'X', 'contraindicated in pregnancy');
INSERT INTO galritix_codelongdesc (codetypeid, codevalue, linenumber, linetext) VALUES
    (89, '1', 1, 'Absolute contraindication:'),
    (89, '1', 2, 'do not use while breastfeeding.'),
    (89, '2', 1, 'Precaution:'),
    (89, '2', 2, 'weigh the benefit against the risk to the infant.'),
    (93, '1', 1, 'Contraindicated:'),
    (93, '1', 2, 'the risk to the fetus outweighs any benefit.'),
    (93, '4', 1, 'Assess risk and benefit:'),
    (93, '4', 2, 'use only if the benefit justifies the risk.');
INSERT INTO galritix_ddim_severity_consumer (codevalue, linenumber, linetext) VALUES
    ('1', 1, 'Do not take these medicines together.'),
    ('2', 1, 'Taking these medicines together may harm you.'),
    ('2', 2, 'Ask your doctor first.'),
    ('3', 1, 'Your doctor may need to check you while you take these medicines.');
-- Interaction 1001 pairs with 30999, 1002 with 30998, 1003 (an inactive ingredient) with 30997.
INSERT INTO galritix_ddim (interaction_id, description, severity_code, monograph_id, edi_page_ref, doc_manuf, doc_human_trial, doc_animal_study, doc_meeting_abstract, doc_review_article, doc_case_report, clin_effect1, clin_effect2) VALUES
    (1001, 'ACE Inhibitors/NSAIDs', '3', 7001, 'E-101', 'N', 'Y', 'N', 'N', 'Y', 'Y', '1', '2'),
    (30999, 'NSAIDs/ACE Inhibitors', '3', 7001, 'E-101', 'N', 'Y', 'N', 'N', 'Y', 'Y', '1', '2'),
    (1002, 'Aspirin/Ibuprofen', '2', 7002, 'E-102', 'Y', 'Y', 'N', 'N', 'N', 'N', '1', NULL),
    (30998, 'Ibuprofen/Aspirin', '2', 7002, 'E-102', 'Y', 'Y', 'N', 'N', 'N', 'N', '1', NULL),
    (1003, 'FD&C Yellow No. 6/Aspirin', '3', 0, NULL, 'N', 'N', 'N', 'N', 'N', 'Y', '2', NULL),
    (30997, 'Aspirin/FD&C Yellow No. 6', '3', 0, NULL, 'N', 'N', 'N', 'N', 'N', 'Y', '2', NULL);
INSERT INTO galritix_ddim_custom_severity (category, interaction_id, severity_code) VALUES
    ('CLINIC', 1001, '2'),
    ('CLINIC', 1002, '1'),
    ('WARD', 1001, '9');
INSERT INTO galritix_ddim_custom_pair (category, drugunivid1, drugunivid2, interaction_id) VALUES
    ('CLINIC', 'GALRITIX.DISPDRUG+10001', 'GALRITIX.DISPDRUG+10003', 1001),
    ('WARD', 'GALRITIX.DISPDRUG+10002', 'GALRITIX.DISPDRUG+10102', 1001);
INSERT INTO galritix_dfim (dfim_id, interactor, monograph_id, result, advice, significance_code) VALUES
    (2001, 'Alcohol', 7001, 'Regular alcohol use may increase the risk of liver injury.', 'Limit alcohol intake.', '1'),
    (2002, 'Food', 7002, 'Food slows absorption but reduces stomach upset.', 'Take with food.', '3'),
    (2003, 'Potassium-containing salt substitutes', 0, 'Potassium levels may rise.', 'Avoid salt substitutes.', '2');
INSERT INTO galritix_dpt_class (dpt_class_id, description, allowance) VALUES
    (3001, 'ACE Inhibitors', 0),
    (3002, 'NSAIDs', 0),
    (3003, 'Analgesics', 1),
    (99999999, 'Not applicable', 0);
INSERT INTO galritix_dpt_custom_allowance (dpt_class_id, category, allowance) VALUES
    (3001, 'CLINIC', 1),
    (3003, 'CLINIC', 0);
INSERT INTO galritix_geri (geri_id, description, severity_code, sys_renal, sys_hepatic, sys_cardio, sys_pulmonary, sys_neuro, sys_endocrine, beers, hedis, stopp, narrative) VALUES
    (4001, 'Nonsteroidal anti-inflammatory agents', '2', 'Y', 'N', 'Y', 'N', 'N', 'N', 'Y', 'N', 'Y', 'May cause gastrointestinal bleeding and kidney injury in older adults.'),
    (4002, 'Oxycodone', '1', 'N', 'N', 'N', 'Y', 'Y', 'N', 'Y', 'Y', 'N', NULL);
INSERT INTO galritix_lact (lact_id, description, severity_code, excretion_effect, lactation_effect, narrative) VALUES
    (5001, 'Lisinopril', '2', '2', '1', 'No data on excretion in breast milk.'),
    (5002, 'Oxycodone', '1', '1', '2', NULL);
INSERT INTO galritix_pedi (pedi_id, description, severity_code, age_low_days, age_high_days, narrative) VALUES
    (6001, 'Aspirin', '1', 0, 6569, 'Avoid in children and teenagers because of the risk of Reye syndrome.'),
    (6002, 'Ibuprofen', '3', 0, 180, 'Safety under 6 months of age is not established.');
INSERT INTO galritix_preg (preg_id, description, severity_code, boxed_warning_ind) VALUES
    (7001, 'Lisinopril', '1', 'Y'),
    (7002, 'Ibuprofen', '4', 'N');
INSERT INTO galritix_preg_mono (monograph_id, section_code, line_seq, line_text) VALUES
    (801, 1, 1, 'Drugs acting on the renin-angiotensin system '),
    (801, 1, 2, 'can injure the developing fetus.'),
    (801, 2, 1, 'Stop as soon as pregnancy is detected.'),
    (802, 1, 1, 'Avoid use from 30 weeks of gestation.');
INSERT INTO galritix_preg_mono_link (pregunivid, monograph_id) VALUES
    ('GALRITIX.PREG+7001', 801),
    ('GALRITIX.PREG+7002', 802);
INSERT INTO galritix_preg_reference (pregunivid, reference_id, reference_type_id, title, author, name, issue_date, volume, issue, page, pubmed_id, url_text) VALUES
    ('GALRITIX.PREG+7001', 1, 1, 'Fetal effects of ACE inhibitor exposure', 'Sample A, Example B', 'Journal of Sample Medicine', '2001-05', '12', '3', '101-105', '10000001', NULL),
    ('GALRITIX.PREG+7001', 2, 2, 'Lisinopril tablets prescribing information', NULL, 'Sample Labeler', '2015-01', NULL, NULL, NULL, NULL, 'https://example.org/lisinopril-label');
INSERT INTO galritix_custom_clinical_drug (category, clinicalunivid, drugunivid, include_ind) VALUES
    ('CLINIC', 'GALRITIX.PEDI+6002', 'GALRITIX.DISPDRUG+10003', 'N'),
    ('CLINIC', 'GALRITIX.LACT+5001', 'GALRITIX.DISPDRUG+10006', 'Y');
INSERT INTO galritix_custom_clinical_exclusion (category, clinicalunivid) VALUES
    ('CLINIC', 'GALRITIX.DDIM+1001'),
    ('CLINIC', 'GALRITIX.DFIM+2002'),
    ('CLINIC', 'GALRITIX.GERI+4001'),
    ('CLINIC', 'GALRITIX.PREG+7002');
INSERT INTO galritix_clinical_link (drugunivid, clinicalunivid) VALUES
    ('GALRITIX.DISPDRUG+10004', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPDRUG+10005', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPDRUG+10103', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPDRUG+10104', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPGEN+7005', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPGEN+7006', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.RTDRUG+4003', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.RTDFDRUG+8003', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.RTGEN+5003', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.RTDFGEN+6004', 'GALRITIX.DFIM+2001'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.DFIM+2002'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.DFIM+2002'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.DFIM+2002'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.DFIM+2002'),
    ('GALRITIX.DISPDRUG+10001', 'GALRITIX.DFIM+2003'),
    ('GALRITIX.DISPDRUG+10002', 'GALRITIX.DFIM+2003'),
    ('GALRITIX.DISPDRUG+10101', 'GALRITIX.DFIM+2003'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.DFIM+2003'),
    ('GALRITIX.DISPGEN+7002', 'GALRITIX.DFIM+2003'),
    ('GALRITIX.DISPDRUG+10001', 'GALRITIX.DPT+3001'),
    ('GALRITIX.DISPDRUG+10002', 'GALRITIX.DPT+3001'),
    ('GALRITIX.DISPDRUG+10101', 'GALRITIX.DPT+3001'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.DPT+3001'),
    ('GALRITIX.DISPGEN+7002', 'GALRITIX.DPT+3001'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPDRUG+10006', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.DPT+3002'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPDRUG+10004', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPDRUG+10103', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPDRUG+10104', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPGEN+7005', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.DPT+3003'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPDRUG+10006', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.GERI+4001'),
    ('GALRITIX.DISPDRUG+10104', 'GALRITIX.GERI+4002'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.GERI+4002'),
    ('GALRITIX.DISPDRUG+10001', 'GALRITIX.LACT+5001'),
    ('GALRITIX.DISPDRUG+10002', 'GALRITIX.LACT+5001'),
    ('GALRITIX.DISPDRUG+10101', 'GALRITIX.LACT+5001'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.LACT+5001'),
    ('GALRITIX.DISPGEN+7002', 'GALRITIX.LACT+5001'),
    ('GALRITIX.DISPDRUG+10104', 'GALRITIX.LACT+5002'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.LACT+5002'),
    ('GALRITIX.DISPDRUG+10006', 'GALRITIX.PEDI+6001'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.PEDI+6001'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.PEDI+6002'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.PEDI+6002'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.PEDI+6002'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.PEDI+6002'),
    ('GALRITIX.DISPDRUG+10001', 'GALRITIX.PREG+7001'),
    ('GALRITIX.DISPDRUG+10002', 'GALRITIX.PREG+7001'),
    ('GALRITIX.DISPDRUG+10101', 'GALRITIX.PREG+7001'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.PREG+7001'),
    ('GALRITIX.DISPGEN+7002', 'GALRITIX.PREG+7001'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.PREG+7002'),
    ('GALRITIX.DISPDRUG+10102', 'GALRITIX.PREG+7002'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.PREG+7002'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.PREG+7002'),
    ('GALRITIX.DISPDRUG+10001', 'GALRITIX.PEMONO+7001'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.PEMONO+7001'),
    ('GALRITIX.DISPDRUG+10003', 'GALRITIX.PEMONO+7002');
INSERT INTO galritix_ddim_drug_link (drugunivid, interaction_id, complement_id, hicseqno) VALUES
    ('GALRITIX.DISPDRUG+10001', 1001, 30999, NULL),
    ('GALRITIX.DISPDRUG+10002', 1001, 30999, NULL),
    ('GALRITIX.DISPDRUG+10101', 1001, 30999, NULL),
    ('GALRITIX.DISPGEN+7001', 1001, 30999, NULL),
    ('GALRITIX.DISPGEN+7002', 1001, 30999, NULL),
    ('GALRITIX.DISPDRUG+10003', 30999, 1001, NULL),
    ('GALRITIX.DISPDRUG+10102', 30999, 1001, NULL),
    ('GALRITIX.DISPGEN+7003', 30999, 1001, NULL),
    ('GALRITIX.DISPGEN+7004', 30999, 1001, NULL),
    ('GALRITIX.DISPDRUG+10006', 30999, 1001, NULL),
    ('GALRITIX.DISPGEN+7008', 30999, 1001, NULL),
    ('GALRITIX.DISPDRUG+10006', 1002, 30998, NULL),
    ('GALRITIX.DISPGEN+7008', 1002, 30998, NULL),
    ('GALRITIX.DISPDRUG+10003', 30998, 1002, NULL),
    ('GALRITIX.DISPDRUG+10102', 30998, 1002, NULL),
    ('GALRITIX.DISPGEN+7003', 30998, 1002, NULL),
    ('GALRITIX.DISPGEN+7004', 30998, 1002, NULL),
    ('GALRITIX.DISPDRUG+10006', 30997, 1003, NULL),
    ('GALRITIX.DISPGEN+7008', 30997, 1003, NULL),
    ('GALRITIX.DISPDRUG+10101', 1003, 30997, 13003),
    ('GALRITIX.PACKDRUG+00002000130', 1003, 30997, 13003);

-- == Dose-range checking (min/max and DRC records) ==
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (511, 'Renal Dosing Adjustment Code', 'Y', 'N'),
    (512, 'Dosing Warning Code', 'Y', 'N'),
    (513, 'Dosing Age Source', 'Y', 'N'),
    (180, 'Patient Parameter Unit', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (180, '1', 'Patient weight is required'),
    (180, '2', 'Patient body surface area is required'),
    (180, '5', 'Patient body surface area is required (pediatric)'),
    (507, '1', 'No dosing information'),
    (507, '2', 'Age exclusion: infants'),
    (507, '3', 'Not screened for dose range'),
    (507, '4', 'Topical product'),
    (507, '5', 'Diagnostic agent'),
    (511, '10', 'Adjust dose: broadest range'),
    (511, '20', 'Avoid use'),
    (512, '1', 'Not recommended for this age'),
    (513, '1', 'Labeled'),
    (513, '2', 'Literature');
-- Min/max: acetaminophen 500 mg tablet (7005) for children (mg/kg/day) and adults; ibuprofen 200 mg
-- tablet (7003) for adults with a not-to-exceed; ibuprofen 400 mg capsule (7004) only a warning.
INSERT INTO galritix_dose_minmax (drugunivid, lowage, highage, mindailydosestrength, mindailydosestrengthunitid, mindailydoseunits, mindailydoseunitsunitid, maxdailydosestrength, maxdailydosestrengthunitid, maxdailydoseunits, maxdailydoseunitsunitid, ntedailydosestrength, ntedailydosestrengthunitid, ntedailydoseunits, ntedailydoseunitsunitid, dosingagesourcecode, warningcode, patientparamreqind) VALUES
    ('GALRITIX.DISPGEN+7005', 365, 6569, 40, 41, NULL, NULL, 75, 41, NULL, NULL, NULL, NULL, NULL, NULL, '2', NULL, 'Y'),
    ('GALRITIX.DISPGEN+7005', 6570, 40150, 1300, 42, 2, 53, 4000, 42, 8, 53, NULL, NULL, NULL, NULL, '1', NULL, 'N'),
    ('GALRITIX.DISPGEN+7003', 4380, 40150, 400, 42, 2, 53, 1200, 42, 6, 53, 3200, 42, 16, 53, '1', NULL, 'N'),
    ('GALRITIX.DISPGEN+7004', 0, 40150, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, '1', 'N');
-- DRC: acetaminophen 500 mg tablet (7005), oral maintenance, all common indications (4892): an
-- infant exclusion, a weight-based child record and an adult record with renal and hepatic
-- warnings; aspirin 81 mg (7008) excluded as a whole.
INSERT INTO galritix_dose_drc (drugunivid, rtid, lowagedays, highagedays, dxid, dosetypecode, lowgestbirthageweeks, highgestbirthageweeks, lowcurrentweightgrams, highcurrentweightgrams, exclusioncode, patientparamreqind, dosingagesourcecode,
        lowdoseperday_m, lowdoseperdayunitid_m, highdoseperday_m, highdoseperdayunitid_m, lowdoseperday_f, lowdoseperdayunitid_f, highdoseperday_f, highdoseperdayunitid_f,
        maxdoseperday_m, maxdoseperdayunitid_m, maxdoseperday_f, maxdoseperdayunitid_f, maxsingledose_m, maxsingledoseunitid_m, maxsingledose_f, maxsingledoseunitid_f,
        ntesingledose_m, ntesingledoseunitid_m, ntesingledose_f, ntesingledoseunitid_f, lowfrequency_m, highfrequency_m, lowfrequency_f, highfrequency_f,
        lowdurationoftx, highdurationoftx, maxdurationoftx, hepaticimpairmentind, renalimpairmentind, creatinineclrthreshold, creatinineclrthresholdunitid, exclusionmessagetext, severitylevelcode) VALUES
    ('GALRITIX.DISPGEN+7005', 1, 0, 364, 4892, 1, 0, 0, 0, 0, '2', 'N', NULL,
        NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL,
        NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL,
        NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL,
        NULL, NULL, NULL, 'N', 'N', NULL, NULL, 'Dosing of <DrugDescription> for infants under one year is not covered.', NULL),
    ('GALRITIX.DISPGEN+7005', 1, 365, 6569, 4892, 1, 0, 0, 0, 0, NULL, 'Y', '2',
        40, 41, 60, 41, NULL, NULL, NULL, NULL,
        75, 41, NULL, NULL, 15, 40, NULL, NULL,
        1000, 1, NULL, NULL, 1, 5, NULL, NULL,
        1, 5, 5, 'Y', 'N', NULL, NULL, NULL, 2),
    ('GALRITIX.DISPGEN+7005', 1, 6570, 40150, 4892, 1, 0, 0, 0, 0, NULL, 'N', '1',
        1300, 42, 3250, 42, 2, 53, 6.5, 53,
        4000, 42, 8, 53, 1000, 1, 2, 10,
        1000, 1, 2, 10, 1, 4, 1, 4,
        1, 10, 10, 'Y', 'Y', 30, 1, NULL, NULL);
INSERT INTO galritix_dose_drc (drugunivid, rtid, lowagedays, highagedays, dxid, dosetypecode, exclusioncode, exclusionmessagetext) VALUES
    ('GALRITIX.DISPGEN+7008', NULL, 0, 40150, 4892, NULL, '3', '<DrugDescription> is not screened for dose range.');
-- Renal adjustments of the adult acetaminophen record: a reduced range below 30 mL/minute and an
-- exclusion below 10 mL/minute.
INSERT INTO galritix_dose_drc_renal (drugunivid, rtid, lowagedays, highagedays, dxid, dosetypecode, lowcreatinineclr, highcreatinineclr, sortorder, dosingadjustmenttypecode, patientparamreqind,
        lowdoseperday_m, lowdoseperdayunitid_m, highdoseperday_m, highdoseperdayunitid_m, maxdoseperday_m, maxdoseperdayunitid_m,
        maxsingledose_m, maxsingledoseunitid_m, ntesingledose_m, ntesingledoseunitid_m, lowfrequency_m, highfrequency_m, footnote, monographid) VALUES
    ('GALRITIX.DISPGEN+7005', 1, 6570, 40150, 4892, 1, 10, 29.99, 1, '10', 'N', 1300, 42, 2600, 42, 3000, 42, 1000, 1, 1000, 1, 1, 3, 'Give at least 8 hours apart.', 0),
    ('GALRITIX.DISPGEN+7005', 1, 6570, 40150, 4892, 1, 0, 9.99, 2, '20', 'N', NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, 'Avoid in severe renal impairment.', 0);
INSERT INTO galritix_dose_pediatric_weight (lowageindays, highageindays, agerangedescription, weightinkilo, percentile, gendercode) VALUES
    (0, 364, '0-11 months', 7.4, 50, 1),
    (365, 729, '12-23 months', 10.8, 50, 1),
    (0, 364, '0-11 months', 7.9, 50, 2),
    (365, 729, '12-23 months', 11.3, 50, 2);

-- == External vocabularies and interoperability ==
-- External vocabulary categories: code type 175, code value = the category's HL7 OID.
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (175, 'External Vocabulary Category', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (175, '2.16.840.1.113883.6.88', 'RxNorm'),
    (175, '2.16.840.1.113883.6.60', 'CDC Vaccine Manufacturers (MVX)'),
    (175, '2.16.840.1.113883.12.292', 'CDC Vaccines Administered (CVX)'),
    (175, '2.16.840.1.113883.3.26.1.5', 'VA NDF-RT'),
    (175, '2.16.840.1.113883.4.9', 'FDA Unique Ingredient Identifier (UNII)'),
    (175, '2.16.840.1.113883.6.96', 'SNOMED CT'),
    (175, '9000', 'NCPDP SCRIPT Standard'),
    (175, '2.16.840.1.113883.6.12', 'Current Procedural Terminology (CPT)');
-- External vocabulary property names (17001 holds the description of non-associated concepts).
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (17001, 'External Vocabulary Description', 0, 0),
    (17002, 'Term Type', 0, 0),
    (17003, 'Vocabulary Note', 0, 0);
INSERT INTO galritix_ext_vocab_type (extvocabtypecode, hl7oid) VALUES
    ('500', '2.16.840.1.113883.6.88'), ('501', '2.16.840.1.113883.6.88'), ('502', '2.16.840.1.113883.6.88'),
    ('503', '2.16.840.1.113883.6.88'), ('504', '2.16.840.1.113883.6.88'), ('505', '2.16.840.1.113883.6.88'),
    ('506', '2.16.840.1.113883.6.88'), ('507', '2.16.840.1.113883.6.88'), ('508', '2.16.840.1.113883.6.88'),
    ('509', '2.16.840.1.113883.6.88'), ('510', '2.16.840.1.113883.6.88'), ('511', '2.16.840.1.113883.6.88'),
    ('512', '2.16.840.1.113883.6.88'), ('513', '2.16.840.1.113883.6.88'), ('514', '2.16.840.1.113883.6.88'),
    ('530', '2.16.840.1.113883.3.26.1.5'), ('531', '2.16.840.1.113883.3.26.1.5'), ('532', '2.16.840.1.113883.3.26.1.5'),
    ('550', '2.16.840.1.113883.4.9'), ('570', '2.16.840.1.113883.6.96'),
    ('701', '2.16.840.1.113883.12.292'), ('702', '2.16.840.1.113883.6.60'), ('703', '2.16.840.1.113883.6.12'),
    ('9000', '9000');
INSERT INTO galritix_ext_vocab (extvocabtypecode, extvocabid, description, desc_search, alt_desc_search) VALUES
    ('500', 'V1001', 'lisinopril', 'LISINOPRIL', 'LSNPRL'),
    ('500', 'V1002', 'ibuprofen', 'IBUPROFEN', 'IBPRFN'),
    ('500', 'V1003', 'acetaminophen', 'ACETAMINOPHEN', 'ASTMNFN'),
    ('501', 'V2001', 'lisinopril 10 MG Oral Tablet', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('501', 'V2002', 'ibuprofen 200 MG Oral Tablet', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    ('502', 'V3001', 'Zestrilo 10 MG Oral Tablet', 'ZESTRILO 10 MG ORAL TABLET', 'SSTRL MK ORL TBLT'),
    ('550', 'V5501', 'aspirin UNII', 'ASPIRIN UNII', 'ASPRN UN'),
    ('570', 'V7001', 'Nonsteroidal anti-inflammatory agent', 'NONSTEROIDAL ANTI-INFLAMMATORY AGENT', 'NNSTRTL ANTNFLMTR AJNT'),
    ('570', 'V7002', 'Angiotensin-converting enzyme inhibitor', 'ANGIOTENSIN-CONVERTING ENZYME INHIBITOR', 'ANJTNSNKNFRTNK ENSM INHBTR'),
    ('701', 'V8001', 'influenza vaccine, made-up', 'INFLUENZA VACCINE, MADE-UP', 'INFLNS FKSN MTP');
INSERT INTO galritix_ext_vocab_link (univid, extvocabtypecode, extvocabid, rank) VALUES
    ('GALRITIX.DISPDRUG+10001', '501', 'V2001', 0),
    ('GALRITIX.DISPDRUG+10101', '502', 'V3001', 0),
    ('GALRITIX.DISPDRUG+10101', '501', 'V2001', 1),
    ('GALRITIX.DISPDRUG+10003', '501', 'V2002', 0),
    ('GALRITIX.INGREDIENT+3001', '500', 'V1001', 0),
    ('GALRITIX.INGREDIENT+3002', '500', 'V1002', 0),
    ('GALRITIX.INGREDIENT+3003', '500', 'V1003', 0),
    ('GALRITIX.INGREDIENT+3006', '550', 'V5501', 0),
    ('GALRITIX.ALGNGRP+1', '570', 'V7002', 0),
    ('GALRITIX.ALGNGRP+2', '570', 'V7001', 0),
    ('GALRITIX.ALGNGRP+2', '500', 'V1002', 1);
-- V1000 was replaced by V1001; V2000 by V2010, itself replaced by V2001; V1099 by V1002.
INSERT INTO galritix_ext_vocab_history (extvocabtypecode, replacedid, replacementid) VALUES
    ('500', 'V1000', 'V1001'),
    ('501', 'V2000', 'V2010'),
    ('501', 'V2010', 'V2001'),
    ('500', 'V1099', 'V1002');
INSERT INTO galritix_ext_vocab_nonassoc (extvocabtypecode, extvocabid, desc_search, alt_desc_search) VALUES
    ('703', 'V90001', 'IMMUNIZATION ADMINISTRATION, FIRST VACCINE', 'IMNSXN ATMNSTRXN FRST FKSN'),
    ('703', 'V90002', 'IMMUNIZATION ADMINISTRATION, EACH ADDITIONAL VACCINE', 'IMNSXN ATMNSTRXN EX ATXNL FKSN'),
    ('701', 'V8001', 'INFLUENZA VACCINE, INJECTABLE', 'INFLNS FKSN INJKTBL');
INSERT INTO galritix_ext_vocab_nonassoc_link (extvocabtypecode1, extvocabid1, extvocabtypecode2, extvocabid2) VALUES
    ('703', 'V90001', '701', 'V8001');
INSERT INTO galritix_ext_vocab_value (extvocabtypecode, extvocabid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('703', 'V90001', 17001, 1, 'Immunization administration,', 1),
    ('703', 'V90001', 17001, 2, 'first vaccine', 1),
    ('703', 'V90002', 17001, 1, 'Immunization administration, each additional vaccine', 0),
    ('701', 'V8001', 17001, 1, 'Influenza vaccine, injectable', 0),
    ('500', 'V1001', 17002, 1, 'IN', 0),
    ('500', 'V1001', 17003, 1, 'Made-up note', 1),
    ('500', 'V1001', 17003, 2, 'in two lines.', 1),
    ('501', 'V2001', 17002, 1, 'SCD', 0);
-- Interoperable drugs, allergens and conditions and the GALRITIX concepts they stand for.
INSERT INTO galritix_interop_concept (conceptkind, code, extvocabtypecode, description, desc_search, alt_desc_search) VALUES
    ('D', 'V1001', '500', 'lisinopril', 'LISINOPRIL', 'LSNPRL'),
    ('D', 'V2001', '501', 'lisinopril 10 MG Oral Tablet', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    ('D', 'V2002', '501', 'ibuprofen 200 MG Oral Tablet', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT'),
    ('A', 'V1002', '500', 'ibuprofen', 'IBUPROFEN', 'IBPRFN'),
    ('A', 'V7001', '570', 'Nonsteroidal anti-inflammatory agent', 'NONSTEROIDAL ANTI-INFLAMMATORY AGENT', 'NNSTRTL ANTNFLMTR AJNT'),
    ('A', 'V7002', '570', 'Angiotensin-converting enzyme inhibitor', 'ANGIOTENSIN-CONVERTING ENZYME INHIBITOR', 'ANJTNSNKNFRTNK ENSM INHBTR'),
    ('C', 'V7101', '570', 'Rash', 'RASH', 'RX'),
    ('C', 'V7102', '570', 'Urticaria', 'URTICARIA', 'URTKR');
INSERT INTO galritix_interop_link (conceptkind, code, extvocabtypecode, univid, preferredind, dampicklistind, multisetind, relatedind, partialind, rxcui, adddate, inactivedate, valuesetid) VALUES
    ('D', 'V1001', '500', 'GALRITIX.DISPGEN+7001', 0, 0, 1, 0, 1, 'V1001', 20200101, NULL, 0),
    ('D', 'V1001', '500', 'GALRITIX.DISPGEN+7002', 0, 0, 1, 0, 1, 'V1001', 20200101, NULL, 0),
    ('D', 'V2001', '501', 'GALRITIX.DISPDRUG+10001', 1, 0, 0, 0, 0, 'V2001', 20200101, NULL, 0),
    ('D', 'V2001', '501', 'GALRITIX.DISPGEN+7001', 1, 0, 0, 0, 0, 'V2001', 20200101, NULL, 0),
    ('D', 'V2001', '501', 'GALRITIX.DISPDRUG+10101', 0, 0, 0, 0, 1, 'V2001', 20200101, 20220101, 0),
    ('D', 'V2002', '501', 'GALRITIX.DISPGEN+7003', 1, 0, 0, 0, 0, 'V2002', 20200101, NULL, 0),
    ('A', 'V1002', '500', 'GALRITIX.INGREDIENT+3002', 1, 1, 0, 0, 0, 'V1002', 20200101, NULL, 0),
    ('A', 'V1002', '500', 'GALRITIX.ALGNGRP+2', 0, 1, 0, 1, 0, 'V1002', 20200101, 20210101, 0),
    ('A', 'V7001', '570', 'GALRITIX.ALGNGRP+2', 1, 1, 0, 0, 0, NULL, 20200101, NULL, 6),
    ('A', 'V7002', '570', 'GALRITIX.ALGNGRP+1', 1, 1, 0, 0, 0, NULL, 20200101, NULL, 6),
    ('C', 'V7101', '570', 'GALRITIX.MEDCON+17001', 1, 0, 0, 0, 0, NULL, 20200101, NULL, 3),
    ('C', 'V7102', '570', 'GALRITIX.MEDCON+17002', 1, 0, 0, 0, 0, NULL, 20200101, NULL, 3);
INSERT INTO galritix_interop_typeclass (valuesetid, description, comment, extvocabtypecode, adddate, inactivedate) VALUES
    (1, 'SNOMED Problem Severity', NULL, '570', 20200101, NULL),
    (2, 'SNOMED Allergy/Adverse Event Type', NULL, '570', 20200101, NULL),
    (3, 'SNOMED Reaction', NULL, '570', 20200101, NULL),
    (4, 'SNOMED Food', NULL, '570', 20200101, NULL),
    (5, 'SNOMED Environmental Agent', NULL, '570', 20200101, NULL),
    (6, 'SNOMED Drug Class', NULL, '570', 20200101, NULL);
INSERT INTO galritix_interop_unscreened (rxcui, unscreenedrxcui, description) VALUES
    ('V2001', 'V2901', 'lisinopril 10 MG Oral Tablet [made-up pack]'),
    ('V2001', 'V2902', 'lisinopril 10 MG Oral Tablet [made-up kit]');
INSERT INTO galritix_rxnorm_rxcui (rxn_term_id, rxcui, description, extvocabtypecode, rxn_sab, rxn_tty, rxn_code, rxn_suppress, galritix_exclude_rxcui_ind, evd_prescribable_rxcui_ind, search_desc, alt_search_desc) VALUES
    (1, 'V2001', 'lisinopril 10 MG Oral Tablet', '501', 'RXNORM', 'SCD', 'V2001', 'N', 'N', 'Y', 'LISINOPRIL 10 MG ORAL TABLET', 'LSNPRL MK ORL TBLT'),
    (2, 'V2001', 'Lisinopril 10mg tab', '501', 'VANDF', 'CD', 'V40012', 'N', 'N', 'Y', 'LISINOPRIL 10MG TAB', 'LSNPRL MK TB'),
    (3, 'V1001', 'lisinopril', '500', 'RXNORM', 'IN', 'V1001', 'N', 'N', 'N', 'LISINOPRIL', 'LSNPRL'),
    (4, 'V2002', 'ibuprofen 200 MG Oral Tablet', '501', 'RXNORM', 'SCD', 'V2002', 'N', 'Y', 'Y', 'IBUPROFEN 200 MG ORAL TABLET', 'IBPRFN MK ORL TBLT');
INSERT INTO galritix_snomed_code (sct_description_id, snomed_value_set_id, extvocabid, extvocabtypecode, description, add_date, inactive_date, sct_type_id, term_search, alt_term_search) VALUES
    ('V70011', 6, 'V7001', '570', 'Nonsteroidal anti-inflammatory agent', 20200101, NULL, 1, 'NONSTEROIDAL ANTI-INFLAMMATORY AGENT', 'NNSTRTL ANTNFLMTR AJNT'),
    ('V70012', 6, 'V7001', '570', 'NSAID', 20200101, NULL, 2, 'NSAID', 'NST'),
    ('V70013', 6, 'V7001', '570', 'Nonsteroidal anti-inflammatory agent (substance)', 20200101, NULL, 3, 'NONSTEROIDAL ANTI-INFLAMMATORY AGENT (SUBSTANCE)', 'NNSTRTL ANTNFLMTR AJNT SBSTNS'),
    ('V70014', 6, 'V7001', '570', 'Non-steroidal anti-inflammatory drug', 20200101, 20210101, 2, 'NON-STEROIDAL ANTI-INFLAMMATORY DRUG', 'NNSTRTL ANTNFLMTR TRK'),
    ('V70021', 6, 'V7002', '570', 'Angiotensin-converting enzyme inhibitor', 20200101, NULL, 1, 'ANGIOTENSIN-CONVERTING ENZYME INHIBITOR', 'ANJTNSNKNFRTNK ENSM INHBTR'),
    ('V71011', 3, 'V7101', '570', 'Rash', 20200101, NULL, 1, 'RASH', 'RX'),
    ('V71021', 3, 'V7102', '570', 'Urticaria', 20200101, NULL, 1, 'URTICARIA', 'URTKR'),
    ('V71022', 3, 'V7102', '570', 'Hives', 20200101, NULL, 2, 'HIVES', 'HFS');

-- == Medical conditions, indications, contraindications, side effects ==
INSERT INTO galritix_medcond (dxid, descriptionshort, descriptionlong, statuscode, fdbdx, diseasedurationcode, haschildrenind, toplevelind, hasdrugsthatcauseind, hasdrugsthattreatind, hasdrugstoavoidind, descsearchshort, descsearchlong, altdescsearchshort, altdescsearchlong) VALUES
    (4892, 'ALL COMMON IND', 'All Common Indications', '0', NULL, NULL, 'N', 'Y', 'N', 'Y', 'N', 'ALL COMMON IND', 'ALL COMMON INDICATIONS', 'AL KMN INT', 'AL KMN INTKXNS'),
    (15001, 'CARDIOVASC DIS', 'Cardiovascular Disease', '0', 'F15001', '2', 'Y', 'Y', 'N', 'Y', 'N', 'CARDIOVASC DIS', 'CARDIOVASCULAR DISEASE', 'KRTFSK TS', 'KRTFSKLR TSS'),
    (15002, 'HYPERTENSION', 'Hypertension', '0', 'F15002', '2', 'Y', 'N', 'N', 'Y', 'Y', 'HYPERTENSION', 'HYPERTENSION', 'HPRTNXN', 'HPRTNXN'),
    (15003, 'RENAL HTN', 'Renal Hypertension', '0', 'F15003', '2', 'N', 'N', 'N', 'N', 'N', 'RENAL HTN', 'RENAL HYPERTENSION', 'RNL HTN', 'RNL HPRTNXN'),
    (15004, 'PAIN', 'Pain', '0', 'F15004', '3', 'Y', 'Y', 'N', 'Y', 'N', 'PAIN', 'PAIN', 'PN', 'PN'),
    (15005, 'PEPTIC ULCER', 'Peptic Ulcer Disease', '0', 'F15005', '3', 'N', 'Y', 'N', 'N', 'Y', 'PEPTIC ULCER', 'PEPTIC ULCER DISEASE', 'PPTK ULSR', 'PPTK ULSR TSS'),
    (15006, 'GI HEMORRHAGE', 'Gastrointestinal Hemorrhage', '0', 'F15006', '1', 'N', 'Y', 'Y', 'N', 'N', 'GI HEMORRHAGE', 'GASTROINTESTINAL HEMORRHAGE', 'J HMRHJ', 'KSTRNTSTNL HMRHJ'),
    (15007, 'ANGIOEDEMA', 'Angioedema', '0', 'F15007', '1', 'N', 'Y', 'Y', 'N', 'N', 'ANGIOEDEMA', 'ANGIOEDEMA', 'ANJTM', 'ANJTM'),
    (15008, 'COUGH', 'Cough', '0', 'F15008', '1', 'N', 'Y', 'Y', 'N', 'N', 'COUGH', 'COUGH', 'KK', 'KK'),
    (15009, 'LIVER DISEASE', 'Liver Disease', '0', 'F15009', '2', 'N', 'Y', 'N', 'N', 'Y', 'LIVER DISEASE', 'LIVER DISEASE', 'LFR TSS', 'LFR TSS'),
    (15010, 'GASTRIC ULCER OLD', 'Gastric Ulcer (Retired Code)', '1', 'F15010', '3', 'N', 'Y', 'N', 'N', 'N', 'GASTRIC ULCER OLD', 'GASTRIC ULCER (RETIRED CODE)', 'KSTRK ULSR OLT', 'KSTRK ULSR RTRT KT'),
    (15011, 'FEVER', 'Fever', '0', 'F15011', '1', 'N', 'Y', 'N', 'Y', 'N', 'FEVER', 'FEVER', 'FFR', 'FFR'),
    (15012, 'HEADACHE', 'Headache', '0', 'F15012', '1', 'N', 'N', 'N', 'Y', 'N', 'HEADACHE', 'HEADACHE', 'HTX', 'HTX');
INSERT INTO galritix_medcond_ext (vocabid, vocabtypeid, descriptionshort, descriptionlong, statuscode, clinicallinkind, hasdrugsthatcauseind, hasdrugsthattreatind, hasdrugstoavoidind, haschildind, toplevelind, icdfirstdate, icdlastdate, descsearchshort, descsearchlong, altdescsearchshort, altdescsearchlong) VALUES
    ('I10', '05', 'ESSENTIAL HTN', 'Essential (primary) hypertension', '0', 'Y', 'N', 'Y', 'Y', 'N', 'Y', '20151001', NULL, 'ESSENTIAL HTN', 'ESSENTIAL (PRIMARY) HYPERTENSION', 'ESNXL HTN', 'ESNXL PRMR HPRTNXN'),
    ('I15', '05', 'SECONDARY HTN', 'Secondary hypertension', '0', 'Y', 'N', 'N', 'Y', 'Y', 'Y', '20151001', NULL, 'SECONDARY HTN', 'SECONDARY HYPERTENSION', 'SKNTR HTN', 'SKNTR HPRTNXN'),
    ('I15.0', '05', 'RENOVASCULAR HTN', 'Renovascular hypertension', '0', 'Y', 'N', 'N', 'Y', 'N', 'N', '20151001', NULL, 'RENOVASCULAR HTN', 'RENOVASCULAR HYPERTENSION', 'RNFSKLR HTN', 'RNFSKLR HPRTNXN'),
    ('K25', '05', 'GASTRIC ULCER', 'Gastric ulcer', '0', 'Y', 'N', 'N', 'Y', 'N', 'Y', '20151001', NULL, 'GASTRIC ULCER', 'GASTRIC ULCER', 'KSTRK ULSR', 'KSTRK ULSR'),
    ('K92.2', '05', 'GI HEMORRHAGE NOS', 'Gastrointestinal hemorrhage, unspecified', '0', 'Y', 'Y', 'N', 'N', 'N', 'Y', '20151001', NULL, 'GI HEMORRHAGE NOS', 'GASTROINTESTINAL HEMORRHAGE, UNSPECIFIED', 'J HMRHJ NS', 'KSTRNTSTNL HMRHJ UNSPSFT'),
    ('401.9', '01', 'HTN NOS', 'Hypertension, unspecified', '2', 'Y', 'N', 'Y', 'Y', 'N', 'Y', '19791001', '20150930', 'HTN NOS', 'HYPERTENSION, UNSPECIFIED', 'HTN NS', 'HPRTNXN UNSPSFT'),
    ('533.9', '01', 'PEPTIC ULCER NOS', 'Peptic ulcer, unspecified', '1', 'N', 'N', 'N', 'N', 'N', 'Y', '19791001', '20150930', 'PEPTIC ULCER NOS', 'PEPTIC ULCER, UNSPECIFIED', 'PPTK ULSR NS', 'PPTK ULSR UNSPSFT'),
    ('38341003', '10', 'HYPERTENSIVE DIS', 'Hypertensive disorder', '0', 'Y', 'N', 'Y', 'Y', 'N', 'Y', NULL, NULL, 'HYPERTENSIVE DIS', 'HYPERTENSIVE DISORDER', 'HPRTNSF TS', 'HPRTNSF TSRTR'),
    ('397825006', '10', 'GASTRIC ULCER', 'Gastric ulcer', '0', 'Y', 'N', 'N', 'Y', 'N', 'Y', NULL, NULL, 'GASTRIC ULCER', 'GASTRIC ULCER', 'KSTRK ULSR', 'KSTRK ULSR'),
    ('49727002', '10', 'COUGH', 'Cough', '0', 'Y', 'Y', 'N', 'N', 'N', 'Y', NULL, NULL, 'COUGH', 'COUGH', 'KK', 'KK');
INSERT INTO galritix_medcond_synonym (synonymid, dxid, nametypecode, descriptionlong, descriptionshort, statuscode, descsearchlong, descsearchshort, altdescsearchlong, altdescsearchshort) VALUES
    (15001, 15002, '01', 'Arterial Hypertension', 'Arterial Hypertension', '0', 'ARTERIAL HYPERTENSION', 'ARTERIAL HYPERTENSION', 'ARTRL HPRTNXN', 'ARTRL HPRTNXN'),
    (15002, 15002, '03', 'High Blood Pressure', 'High Blood Pressure', '0', 'HIGH BLOOD PRESSURE', 'HIGH BLOOD PRESSURE', 'HK BLT PRSR', 'HK BLT PRSR'),
    (15003, 15002, '04', 'HTN', 'HTN', '0', 'HTN', 'HTN', 'HTN', 'HTN'),
    (15004, 15005, '03', 'Stomach Ulcer', 'Stomach Ulcer', '0', 'STOMACH ULCER', 'STOMACH ULCER', 'STMX ULSR', 'STMX ULSR'),
    (15005, 15004, '03', 'Aches', 'Aches', '2', 'ACHES', 'ACHES', 'AXS', 'AXS');
INSERT INTO galritix_medcond_rel (parent_dxid, child_dxid) VALUES
    (15001, 15002),
    (15002, 15003),
    (15004, 15012);
INSERT INTO galritix_medcond_ext_rel (vocabtypeid, parent_vocabid, child_vocabid) VALUES
    ('05', 'I15', 'I15.0');
INSERT INTO galritix_medcond_replacement (dxid, replacement_dxid) VALUES
    (15010, 15005);
INSERT INTO galritix_medcond_value (dxid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (15002, 15001, 1, 'Cardiovascular', 0),
    (15002, 15002, 1, 'Confirm with two readings', 1),
    (15002, 15002, 2, 'on separate visits.', 1),
    (15008, 15001, 1, 'Respiratory', 0);
INSERT INTO galritix_medcond_ext_value (vocabtypeid, vocabid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('05', 'I10', 15001, 1, 'Circulatory system', 0),
    ('05', 'K25', 15001, 1, 'Digestive system', 0);
INSERT INTO galritix_medcond_ext_billable (vocabtypeid, vocabid, firstbillabledate, lastbillabledate) VALUES
    ('05', 'I10', '20151001', NULL),
    ('05', 'I15', '20151001', '20171231'),
    ('05', 'I15', '20190101', NULL);
INSERT INTO galritix_medcond_nav (dxid, hit_dxid, navcode) VALUES
    (4892, 4892, '01'),
    (15001, 15001, '01'),
    (15002, 15002, '01'),
    (15003, 15003, '01'),
    (15004, 15004, '01'),
    (15005, 15005, '01'),
    (15006, 15006, '01'),
    (15007, 15007, '01'),
    (15008, 15008, '01'),
    (15009, 15009, '01'),
    (15010, 15010, '01'),
    (15011, 15011, '01'),
    (15012, 15012, '01'),
    (15003, 15002, '02'),
    (15002, 15003, '03'),
    (15012, 15004, '02');
INSERT INTO galritix_medcond_ext_link (vocabtypeid, vocabid, dxid, navcode, bestfitind, firstactivedate, lastactivedate) VALUES
    ('05', 'I10', 15002, '01', 'Y', '20151001', NULL),
    ('05', 'I15', 15002, '03', 'N', NULL, NULL),
    ('05', 'I15.0', 15003, '01', 'Y', '20151001', NULL),
    ('05', 'K25', 15005, '01', 'Y', '20151001', NULL),
    ('05', 'K92.2', 15006, '01', 'Y', '20151001', NULL),
    ('01', '401.9', 15002, '01', 'Y', '19791001', '20150930'),
    ('10', '38341003', 15002, '01', 'N', NULL, NULL),
    ('10', '397825006', 15005, '01', 'N', NULL, NULL),
    ('10', '49727002', 15008, '01', 'N', NULL, NULL);
INSERT INTO galritix_indication (indcts, gcnseqno, sequencenumber, dxid, labeledcode, proxyind, predictorcode, hitdrugdesc) VALUES
    (15001, 7001, 1, 15002, 'L', 'Y', '1', 'Lisinopril'),
    (15001, 7002, 1, 15002, 'L', 'Y', '1', 'Lisinopril'),
    (15002, 7003, 1, 15004, 'L', NULL, NULL, 'Ibuprofen'),
    (15002, 7004, 1, 15004, 'L', NULL, NULL, 'Ibuprofen'),
    (15002, 7003, 2, 15011, 'U', NULL, NULL, 'Ibuprofen'),
    (15002, 7004, 2, 15011, 'U', NULL, NULL, 'Ibuprofen'),
    (15003, 7005, 1, 15004, 'L', NULL, NULL, 'Acetaminophen'),
    (15003, 7005, 2, 15011, 'L', NULL, NULL, 'Acetaminophen'),
    (15003, 7006, 2, 15011, 'L', NULL, NULL, 'Acetaminophen'),
    (15004, 7007, 1, 15004, 'L', NULL, NULL, 'Oxycodone-Acetaminophen'),
    (15005, 7008, 1, 15004, 'U', NULL, NULL, 'Aspirin'),
    (15005, 7008, 2, 15001, 'L', 'Y', '2', 'Aspirin');
INSERT INTO galritix_drug_disease (ddxcn, gcnseqno, sequencenumber, dxid, severitylevelcode, hitdrugdesc) VALUES
    (15001, 7003, 1, 15005, '1', 'Ibuprofen'),
    (15001, 7004, 1, 15005, '1', 'Ibuprofen'),
    (15001, 7003, 2, 15002, '3', 'Ibuprofen'),
    (15001, 7004, 2, 15002, '3', 'Ibuprofen'),
    (15002, 7008, 1, 15005, '2', 'Aspirin'),
    (15003, 7005, 1, 15009, '2', 'Acetaminophen'),
    (15003, 7006, 1, 15009, '2', 'Acetaminophen'),
    (15004, 7007, 1, 15009, '1', 'Oxycodone-Acetaminophen');
INSERT INTO galritix_side_effect (sideid, gcnseqno, sequencenumber, dxid, frequencycode, severitylevelcode, visibilitycode, labcode, physiciancode, hypersensind, hitdrugdesc) VALUES
    (15001, 7001, 1, 15008, '0', '0', '1', '0', '0', NULL, 'Lisinopril'),
    (15001, 7002, 1, 15008, '0', '0', '1', '0', '0', NULL, 'Lisinopril'),
    (15001, 7001, 2, 15007, '2', '1', '1', '0', '1', 'Y', 'Lisinopril'),
    (15001, 7002, 2, 15007, '2', '1', '1', '0', '1', 'Y', 'Lisinopril'),
    (15002, 7003, 1, 15006, '1', '1', '0', '1', '1', NULL, 'Ibuprofen'),
    (15002, 7004, 1, 15006, '1', '1', '0', '1', '1', NULL, 'Ibuprofen'),
    (15003, 7008, 1, 15006, '2', '1', '0', '1', '1', NULL, 'Aspirin');
INSERT INTO galritix_custom_indication (category, rtgenid, vocabid, vocabtypeid, comments) VALUES
    ('CLINIC', 5001, '15003', '07', 'Renal referral first'),
    ('CLINIC', 5002, '15012', '07', NULL),
    ('Formulary', 5001, '15002', '07', 'Preferred agent'),
    ('Formulary', 5001, 'I10', '05', 'Preferred agent');
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (15001, 'Body System', 0, 0),
    (15002, 'Clinical Note', 0, 0);
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (96, 'Side effect visibility code', 'Y', 'N'),
    (97, 'Side effect lab test code', 'Y', 'N'),
    (98, 'Side effect contact physician code', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (96, '0', 'Not Visible'),
    (96, '1', 'Visible'),
    (97, '0', 'No Lab Test'),
    (97, '1', 'Lab Test'),
    (98, '0', 'No Need To Contact'),
    (98, '1', 'Contact Physician');
INSERT INTO galritix_codelongdesc (codetypeid, codevalue, linenumber, linetext) VALUES
    (115, '1', 1, 'The drug is given almost only '),
    (115, '1', 2, 'for this condition.'),
    (115, '2', 1, 'The drug is often given for this condition.');

-- == Drug-allergy links, Medicare Part D dose strengths ==
INSERT INTO galritix_codetype (codetypeid, description, singlelineind, multilineind) VALUES
    (154, 'Drug-Allergy Active Product Existence', 'Y', 'N'),
    (155, 'Drug-Allergy Ingredient Type Basis', 'Y', 'N');
INSERT INTO galritix_codedefinition (codetypeid, codevalue, description) VALUES
    (154, '1', 'Active products exist'),
    (154, '2', 'No active products'),
    (155, '0', 'Active ingredient'),
    (155, '1', 'Inactive ingredient');
-- Ibuprofen (7003, 7004): the ingredient, the NSAIDs group (2) through the ingredient and as a group, the
-- NSAIDs-salicylates cross-sensitivity (1). Aspirin (7008): the ingredient, the NSAIDs, salicylates and antiplatelet groups. Lisinopril 10 mg (7001):
-- lisinopril and the inactive ingredient lactose. Oxyceta (7007): oxycodone and the opioid group (3).
-- Acetaminophen 500 mg (7005): acetaminophen, also the allergen link of the replaced name paracetamol (13010).
INSERT INTO galritix_dam_drug_link (drugunivid, hitunivid, relatedunivid, interactinghics, activeproductscode, ingredienttypebasiscode) VALUES
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.INGREDIENT+3002', 'GALRITIX.INGREDIENT+3002', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.INGREDIENT+3002', 'GALRITIX.ALGNGRP+2', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7003', 'GALRITIX.ALGNXSEN+1', 'GALRITIX.ALGNXSEN+1', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.INGREDIENT+3002', 'GALRITIX.INGREDIENT+3002', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.INGREDIENT+3002', 'GALRITIX.ALGNGRP+2', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7004', 'GALRITIX.ALGNXSEN+1', 'GALRITIX.ALGNXSEN+1', '3002', '1', '0'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.INGREDIENT+3006', 'GALRITIX.INGREDIENT+3006', '3006', '1', '0'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.ALGNGRP+4', 'GALRITIX.ALGNGRP+4', '3006', '1', '0'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', '3006', '1', '0'),
    ('GALRITIX.DISPGEN+7008', 'GALRITIX.ALGNGRP+21', 'GALRITIX.ALGNGRP+21', '3006', '1', '0'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.INGREDIENT+3001', 'GALRITIX.INGREDIENT+3001', '3001', '1', '0'),
    ('GALRITIX.DISPGEN+7001', 'GALRITIX.INGREDIENT+13001', 'GALRITIX.INGREDIENT+13001', '13001', '1', '1'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.INGREDIENT+3004', 'GALRITIX.INGREDIENT+3005', '3004', '1', '0'),
    ('GALRITIX.DISPGEN+7007', 'GALRITIX.INGREDIENT+3004', 'GALRITIX.ALGNGRP+3', '3004', '1', '0'),
    ('GALRITIX.DISPGEN+7005', 'GALRITIX.INGREDIENT+3003', 'GALRITIX.INGREDIENT+3003', '3003', '1', '0');
INSERT INTO galritix_dam_allergen_link (allergenunivid, hitunivid, relatedunivid, interactinghics, activeproductscode, ingredienttypebasiscode) VALUES
    ('GALRITIX.INGREDIENT+3002', 'GALRITIX.INGREDIENT+3002', 'GALRITIX.INGREDIENT+3002', '3002', '1', '0'),
    ('GALRITIX.INGREDIENT+3002', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', '3002', '1', '0'),
    ('GALRITIX.INGREDIENT+3006', 'GALRITIX.INGREDIENT+3006', 'GALRITIX.INGREDIENT+3006', '3006', '1', '0'),
    ('GALRITIX.INGREDIENT+3006', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', '3006', '1', '0'),
    ('GALRITIX.INGREDIENT+3005', 'GALRITIX.INGREDIENT+3005', 'GALRITIX.INGREDIENT+3005', '3005', '1', '0'),
    ('GALRITIX.INGREDIENT+3005', 'GALRITIX.ALGNGRP+3', 'GALRITIX.ALGNGRP+3', '3005', '1', '0'),
    ('GALRITIX.INGREDIENT+3004', 'GALRITIX.INGREDIENT+3004', 'GALRITIX.INGREDIENT+3005', '3004', '1', '0'),
    ('GALRITIX.INGREDIENT+13001', 'GALRITIX.INGREDIENT+13001', 'GALRITIX.INGREDIENT+13001', '13001', '1', '1'),
    ('GALRITIX.INGREDIENT+3003', 'GALRITIX.INGREDIENT+3003', 'GALRITIX.INGREDIENT+3003', '3003', '1', '0'),
    ('GALRITIX.INGREDIENT+13010', 'GALRITIX.INGREDIENT+3003', 'GALRITIX.INGREDIENT+3003', '3003', '1', '0'),
    ('GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', 'GALRITIX.ALGNGRP+2', NULL, '1', '0'),
    ('GALRITIX.ALGNGRP+3', 'GALRITIX.ALGNGRP+3', 'GALRITIX.ALGNGRP+3', NULL, '1', '0'),
    ('GALRITIX.ALGNGRP+21', 'GALRITIX.ALGNGRP+21', 'GALRITIX.ALGNGRP+21', NULL, '1', '0'),
    ('GALRITIX.ALGNGRP+4', 'GALRITIX.ALGNGRP+4', 'GALRITIX.ALGNGRP+4', NULL, '1', '0'),
    ('GALRITIX.ALGNGRP+4', 'GALRITIX.ALGNXSEN+1', 'GALRITIX.ALGNXSEN+1', NULL, '1', '0');
INSERT INTO galritix_mc_inclusion_reason (galritix_inclusion_reason_cd, galritix_inclusion_reason_desc, galritix_inclusion_reason_def) VALUES
    (1, 'Single ingredient', 'Acetaminophen single-ingredient product'),
    (2, 'Combination', 'Acetaminophen in a combination product'),
    (3, 'Opioid', 'Opioid with a morphine milligram equivalent conversion factor');
INSERT INTO galritix_mc_measure_timeframe (mc_measure_timeframe_id, mc_measure_timeframe_desc, mc_measure_timeframe_def) VALUES
    (1, 'Daily', 'Cumulative amount per day'),
    (2, 'Single dose', 'Amount per single dose');
-- Acetaminophen mg per tablet or (IV solution) per mL; Oxyceta: 325 mg acetaminophen and 7.5 MME per tablet.
INSERT INTO galritix_mc_dose_strength (pdid, mc_measure_code, galritix_inclusion_reason_cd, mc_measure_timeframe_id, strength, strength_uom_id) VALUES
    ('00003000110', 1, 1, 1, 500, 1),
    ('00002000320', 1, 1, 1, 500, 1),
    ('00003000210', 1, 1, 1, 10, 1),
    ('00002000410', 1, 2, 1, 325, 1),
    ('00002000410', 2, 3, 1, 7.5, 1);
-- == Conditions that the interoperable conditions V7101, V7102 link to ==
INSERT INTO galritix_medcond (dxid, descriptionshort, descriptionlong, statuscode, fdbdx, diseasedurationcode, haschildrenind, toplevelind, hasdrugsthatcauseind, hasdrugsthattreatind, hasdrugstoavoidind, descsearchshort, descsearchlong, altdescsearchshort, altdescsearchlong) VALUES
    (17001, 'RASH', 'Rash', '0', 'F17001', '1', 'N', 'N', 'N', 'N', 'N', 'RASH', 'RASH', 'RX', 'RX'),
    (17002, 'URTICARIA', 'Urticaria', '0', 'F17002', '1', 'N', 'N', 'N', 'N', 'N', 'URTICARIA', 'URTICARIA', 'URTKR', 'URTKR');

-- == h22: dosing sample 22001, two adult DRC records with hepatic warnings (the older one from 50 kg) and a renal record spanning both ==
INSERT INTO galritix_dispensablegeneric (gcnseqno, description, rtid, dfid, strengthdesc, strengthabbrev, rtdfgenid, rtgenid, hiclseqno, genspecdrugcode, genericmedid, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (22001, 'acetaminophen 650 mg oral tablet', 1, 1, '650 mg', '650MG', 6004, 5003, 1003, '0', NULL, 'Y', 'N', 0, NULL, '0', 'N', '2', 'ACETAMINOPHEN 650 MG ORAL TABLET', 'ASTMNFN MK ORL TBLT', '1', 1);
INSERT INTO galritix_dose_drc (drugunivid, rtid, lowagedays, highagedays, dxid, dosetypecode, lowgestbirthageweeks, highgestbirthageweeks, lowcurrentweightgrams, highcurrentweightgrams, exclusioncode, patientparamreqind, dosingagesourcecode,
        lowdoseperday_m, lowdoseperdayunitid_m, highdoseperday_m, highdoseperdayunitid_m, maxdoseperday_m, maxdoseperdayunitid_m, maxsingledose_m, maxsingledoseunitid_m,
        ntesingledose_m, ntesingledoseunitid_m, lowfrequency_m, highfrequency_m, lowdurationoftx, highdurationoftx, maxdurationoftx, hepaticimpairmentind, renalimpairmentind) VALUES
    ('GALRITIX.DISPGEN+22001', 1, 6570, 23724, 4892, 1, 0, 0, 0, 0, NULL, 'N', '1', 1300, 42, 3250, 42, 4000, 42, 1000, 1, 1000, 1, 1, 4, 1, 10, 10, 'Y', 'N'),
    ('GALRITIX.DISPGEN+22001', 1, 23725, 40150, 4892, 1, 0, 0, 50000, 0, NULL, 'Y', '1', 1300, 42, 3250, 42, 4000, 42, 1000, 1, 1000, 1, 1, 4, 1, 10, 10, 'Y', 'N');
INSERT INTO galritix_dose_drc_renal (drugunivid, rtid, lowagedays, highagedays, dxid, dosetypecode, lowcreatinineclr, highcreatinineclr, sortorder, dosingadjustmenttypecode, patientparamreqind,
        lowdoseperday_m, lowdoseperdayunitid_m, highdoseperday_m, highdoseperdayunitid_m, maxdoseperday_m, maxdoseperdayunitid_m,
        maxsingledose_m, maxsingledoseunitid_m, ntesingledose_m, ntesingledoseunitid_m, lowfrequency_m, highfrequency_m, footnote, monographid) VALUES
    ('GALRITIX.DISPGEN+22001', 1, 6570, 40150, 4892, 1, 10, 29.99, 1, '10', 'N', 1300, 42, 2600, 42, 3000, 42, 1000, 1, 1000, 1, 1, 3, NULL, 0);
-- == Monographs: 124001 shares the general statement 7003 with 7002; the XML file of 124002 is missing ==
INSERT INTO galritix_ahfs_mono (ahfs_mono_id, xml_file, title, searchtitle, phonetictitle, gen_stmt_ind, gen_stmt_id) VALUES
    (124001, 'a124001.xml', 'Naproxen', 'NAPROXEN', 'NPRKSN', 0, 7003),
    (124002, 'a124002.xml', 'Naproxen Sodium', 'NAPROXEN SODIUM', 'NPRKSN STM', 0, NULL);
INSERT INTO galritix_ahfs_mono_drug (ahfs_mono_id, drugunivid) VALUES
    (124001, 'GALRITIX.DISPGEN+7004');
INSERT INTO galritix_ahfs_mono_class (ahfs_mono_id, class_id) VALUES
    (7002, '28080000'),
    (124001, '28080000');
-- == h23b: two multi-line extended properties around a one-line one (9100, 9101, 23500) on dispensable drug 23500, generic drug 23500 and UNII V23500 ==
INSERT INTO galritix_extprop_name (propertyid, description, groupcode, codedefinitiontype) VALUES
    (23500, 'Storage Note', 0, 0);
INSERT INTO galritix_dispensablegeneric (gcnseqno, description, rtid, dfid, strengthdesc, strengthabbrev, rtdfgenid, rtgenid, hiclseqno, genspecdrugcode, genericmedid, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, consumeravailabilitycode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (23500, 'quovexal 81 mg chewable', 1, 1, '81 mg', '81MG', 6007, 5006, 1005, '0', NULL, 'Y', 'N', 0, NULL, '0', 'N', '2', 'QUOVEXAL 81 MG CHEWABLE', 'KFKSL MK XBL', '1', 1);
INSERT INTO galritix_dispensabledrug (medid, description, descriptiontm, mnid, rtid, dfid, strength, strengthuom, rmid, rdfmid, gcnseqno, gcnseqnoassigncode, nametypecode, singleingredientind, medicaldeviceind, piececount, piececountsourcecode, statuscode, haspackageddrugsind, hasequivpackageddrugsind, namesourcecode, reffederaldeaclasscode, reffederallegendcode, refgenericdrugnamecode, refgenerictheraequivcode, hasimagesind, refinnovatorcode, refmultisourcecode, obsoletedate, refprivlabeledprodcode, refrepackagercode, tm_sourcecode, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (23500, 'Quovexal 81 mg Chewable', NULL, 2005, 1, 1, '81', 'mg', 4005, 8005, 23500, '1', '1', 'Y', 'N', 0, NULL, '0', 'N', 'N', '1', '0', '1', '2', '1', 'N', '1', '1', NULL, '0', '0', NULL, 'QUOVEXAL 81 MG CHEWABLE', 'KFKSL MK XBL', '1', 1);
INSERT INTO galritix_genericdrug (hiclseqno, description, singleingredientind, medicaldeviceind, statuscode, haspackageddrugsind, consumeravailabilitycode, gen_mnid, descsearch, altdescsearch, regioncode, sequencenumber) VALUES
    (23500, 'quovexal', 'Y', 'N', '0', 'N', '2', NULL, 'QUOVEXAL', 'KFKSL', '1', 1);
INSERT INTO galritix_dispensable_value (medid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (23500, 9100, 1, 'Chew well', 1),
    (23500, 9100, 2, 'before swallowing.', 1),
    (23500, 9101, 1, 'SN-23500', 0),
    (23500, 23500, 1, 'Keep below', 1),
    (23500, 23500, 2, '25 degrees.', 1);
INSERT INTO galritix_genericdrug_value (hiclseqno, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    (23500, 9100, 1, 'Chew well', 1),
    (23500, 9100, 2, 'before swallowing.', 1),
    (23500, 9101, 1, 'SN-23500', 0),
    (23500, 23500, 1, 'Keep below', 1),
    (23500, 23500, 2, '25 degrees.', 1);
INSERT INTO galritix_ext_vocab (extvocabtypecode, extvocabid, description, desc_search, alt_desc_search) VALUES
    ('550', 'V23500', 'quovexal UNII', 'QUOVEXAL UNII', 'KFKSL UN');
INSERT INTO galritix_ext_vocab_value (extvocabtypecode, extvocabid, propertyid, sequencenumber, propertyvalue, longtextind) VALUES
    ('550', 'V23500', 17001, 1, 'Quovexal,', 1),
    ('550', 'V23500', 17001, 2, 'made-up', 1),
    ('550', 'V23500', 17002, 1, 'IN', 0),
    ('550', 'V23500', 17003, 1, 'Note in', 1),
    ('550', 'V23500', 17003, 2, 'two lines.', 1);

-- == h23a: acetaminophen IV (10005) is on the New York PDMP multi-source list (type 2) and has a PDMP row with no start date ==
INSERT INTO galritix_fcs_statemulticode (drugunivid, state_cd, multitype_cd) VALUES
    ('GALRITIX.DISPDRUG+10005', 'NY', '2');
INSERT INTO galritix_fcs_pdmpmonitor (drugunivid, state_cd, pdmplisttype_cd, pdmpsource_cd, startdate, enddate) VALUES
    ('GALRITIX.DISPDRUG+10005', 'NY', '2', '1', '', '20191231');
-- == h21: condition 21001 replaced by 21002 and by 21003, itself replaced by 21004; ibuprofen 400 mg (7004) has a contraindication and a side effect on 21002 ==
INSERT INTO galritix_medcond (dxid, descriptionshort, descriptionlong, statuscode, fdbdx, diseasedurationcode, haschildrenind, toplevelind, hasdrugsthatcauseind, hasdrugsthattreatind, hasdrugstoavoidind, descsearchshort, descsearchlong, altdescsearchshort, altdescsearchlong) VALUES
    (21001, 'GASTRITIS OLD', 'Gastritis (Retired Code)', '1', 'F21001', '3', 'N', 'Y', 'N', 'N', 'N', 'GASTRITIS OLD', 'GASTRITIS (RETIRED CODE)', 'KSTRTS OLT', 'KSTRTS RTRT KT'),
    (21002, 'GASTRITIS', 'Gastritis', '0', 'F21002', '3', 'N', 'Y', 'N', 'N', 'Y', 'GASTRITIS', 'GASTRITIS', 'KSTRTS', 'KSTRTS'),
    (21003, 'DUODENITIS OLD', 'Duodenitis (Retired Code)', '1', 'F21003', '3', 'N', 'Y', 'N', 'N', 'N', 'DUODENITIS OLD', 'DUODENITIS (RETIRED CODE)', 'TTNTS OLT', 'TTNTS RTRT KT'),
    (21004, 'DUODENITIS', 'Duodenitis', '0', 'F21004', '3', 'N', 'Y', 'N', 'N', 'N', 'DUODENITIS', 'DUODENITIS', 'TTNTS', 'TTNTS');
INSERT INTO galritix_medcond_replacement (dxid, replacement_dxid) VALUES
    (21001, 21002),
    (21001, 21003),
    (21003, 21004);
INSERT INTO galritix_medcond_nav (dxid, hit_dxid, navcode) VALUES
    (21001, 21001, '01'),
    (21002, 21002, '01'),
    (21003, 21003, '01'),
    (21004, 21004, '01');
INSERT INTO galritix_drug_disease (ddxcn, gcnseqno, sequencenumber, dxid, severitylevelcode, hitdrugdesc) VALUES
    (21001, 7004, 1, 21002, '2', 'Ibuprofen');
INSERT INTO galritix_side_effect (sideid, gcnseqno, sequencenumber, dxid, frequencycode, severitylevelcode, visibilitycode, labcode, physiciancode, hypersensind, hitdrugdesc) VALUES
    (21001, 7004, 1, 21002, '1', '1', '0', '1', '1', NULL, 'Ibuprofen');
-- == h21: one-way interaction 10999 (its reverse id 21001 has no record) linked by acetaminophen IV (10005) ==
INSERT INTO galritix_ddim (interaction_id, description, severity_code, monograph_id, edi_page_ref, doc_manuf, doc_human_trial, doc_animal_study, doc_meeting_abstract, doc_review_article, doc_case_report, clin_effect1, clin_effect2) VALUES
    (10999, 'Acetaminophen/One-way sample', '3', 0, NULL, 'N', 'N', 'N', 'N', 'N', 'Y', '2', NULL);
INSERT INTO galritix_ddim_drug_link (drugunivid, interaction_id, complement_id, hicseqno) VALUES
    ('GALRITIX.DISPDRUG+10005', 10999, 21001, NULL);
